/*
 * Loads and saves the rooted plant and epiphyte settings held in the water quality module's RPEM
 * sub-module. It handles three forms: a card-based text file, nested JSON, and a per-cell biomass
 * initial-condition file. ReadFromFile finds a card token such as C5 on each line and passes the
 * shared StreamReader to the matching ReadCard method. That method skips comment lines, parses its
 * data into RPEMModule fields and leaves the reader just past what it consumed. WriteToFile emits
 * each card's comment header and data line in card-list order, so the same dispatch can read the
 * file back. C27 takes its row count from C26, so C26 must be read first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using EVRALIX.Common;
using EVRALIX.Common.FileFormats;
using Newtonsoft.Json.Linq;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Holds no instance state. All work happens in static members that read from and write to the
    /// RPEMModule reached through Model.WQModule.SubModules, so an instance is only needed to
    /// satisfy IDisposable.
    /// </summary>
    public class InputWQRPEM : IDisposable
    {
        public static void AddToCheckin(string CardNo)
        {
        }

        /// <summary>
        /// Builds the ordered list of cards C0 through C27, each paired with the method that
        /// produces its comment header. WriteToFile walks this list in the order returned, so an
        /// entry's position here is the position of its block in the written file. Adding a card
        /// means adding an entry here and a name branch in WriteToFile. If the card carries data,
        /// it also needs a dispatch branch in ReadFromFile and its own reader.
        /// </summary>
        public static List<InputCard> WaterQualityCards()
        {
            List<InputCard> waterQualityCards = new List<InputCard>();
            // C0 has a header builder but no ReadCard method and no data branch in WriteToFile.
            // Its block is written as comment lines plus the indented run title, and on reading
            // those lines are only scanned for a card token.
            InputCard.AddCard(waterQualityCards, "C0", new HeaderFunction(InputWQRPEM.CardHeader_C0));
            InputCard.AddCard(waterQualityCards, "C1", new HeaderFunction(InputWQRPEM.CardHeader_C1));
            InputCard.AddCard(waterQualityCards, "C2", new HeaderFunction(InputWQRPEM.CardHeader_C2));
            InputCard.AddCard(waterQualityCards, "C3", new HeaderFunction(InputWQRPEM.CardHeader_C3));
            InputCard.AddCard(waterQualityCards, "C4", new HeaderFunction(InputWQRPEM.CardHeader_C4));
            InputCard.AddCard(waterQualityCards, "C5", new HeaderFunction(InputWQRPEM.CardHeader_C5));
            InputCard.AddCard(waterQualityCards, "C6", new HeaderFunction(InputWQRPEM.CardHeader_C6));
            InputCard.AddCard(waterQualityCards, "C7", new HeaderFunction(InputWQRPEM.CardHeader_C7));
            InputCard.AddCard(waterQualityCards, "C8", new HeaderFunction(InputWQRPEM.CardHeader_C8));
            InputCard.AddCard(waterQualityCards, "C9", new HeaderFunction(InputWQRPEM.CardHeader_C9));
            InputCard.AddCard(waterQualityCards, "C10", new HeaderFunction(InputWQRPEM.CardHeader_C10));
            InputCard.AddCard(waterQualityCards, "C11", new HeaderFunction(InputWQRPEM.CardHeader_C11));
            InputCard.AddCard(waterQualityCards, "C12", new HeaderFunction(InputWQRPEM.CardHeader_C12));
            InputCard.AddCard(waterQualityCards, "C13", new HeaderFunction(InputWQRPEM.CardHeader_C13));
            InputCard.AddCard(waterQualityCards, "C14", new HeaderFunction(InputWQRPEM.CardHeader_C14));
            InputCard.AddCard(waterQualityCards, "C15", new HeaderFunction(InputWQRPEM.CardHeader_C15));
            InputCard.AddCard(waterQualityCards, "C16", new HeaderFunction(InputWQRPEM.CardHeader_C16));
            InputCard.AddCard(waterQualityCards, "C17", new HeaderFunction(InputWQRPEM.CardHeader_C17));
            InputCard.AddCard(waterQualityCards, "C18", new HeaderFunction(InputWQRPEM.CardHeader_C18));
            InputCard.AddCard(waterQualityCards, "C19", new HeaderFunction(InputWQRPEM.CardHeader_C19));
            InputCard.AddCard(waterQualityCards, "C20", new HeaderFunction(InputWQRPEM.CardHeader_C20));
            InputCard.AddCard(waterQualityCards, "C21", new HeaderFunction(InputWQRPEM.CardHeader_C21));
            InputCard.AddCard(waterQualityCards, "C22", new HeaderFunction(InputWQRPEM.CardHeader_C22));
            InputCard.AddCard(waterQualityCards, "C23", new HeaderFunction(InputWQRPEM.CardHeader_C23));
            InputCard.AddCard(waterQualityCards, "C24", new HeaderFunction(InputWQRPEM.CardHeader_C24));
            InputCard.AddCard(waterQualityCards, "C25", new HeaderFunction(InputWQRPEM.CardHeader_C25));
            InputCard.AddCard(waterQualityCards, "C26", new HeaderFunction(InputWQRPEM.CardHeader_C26));
            // C27 comes last so its rows follow the C26 data line that holds their count,
            // ISRPEMTILC. A reader working through the file from the top needs that count before
            // it reaches the C27 rows.
            InputCard.AddCard(waterQualityCards, "C27", new HeaderFunction(InputWQRPEM.CardHeader_C27));
            return waterQualityCards;
        }

        /// <summary>
        /// Reads the C1 data line into the option flags INITRPEM, IRPEMWC and IRPEMSD, then into
        /// HRPEMIC and the four initial biomass values. The first eight tokens are required. The
        /// three porewater values SMNH4, SMNO3 and SMPO4 are read only when the line has at least
        /// eleven tokens. The ref on wq is never reassigned; every change goes through the object
        /// it already points to.
        /// </summary>
        public static void ReadCard_C01(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            // Reads forward until it finds a line that does not start with C, E, !, *, $ or #. The
            // test is case-sensitive and looks at the first character as written, so an indented
            // line counts as data even if its first visible character is C. The loop also stops at
            // end of stream; in that case the last line read is parsed whatever it starts with.
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            // When this runs, the card's title line, its description lines and its column-name row
            // (for example "C1 INITRPEM IRPEMWC ...") have all been skipped, because each of them
            // begins with C. The returned count decides which indices are read below. The comment
            // text the parser also returns is not used.
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // More than seven tokens means at least eight, enough for indices 0 to 7. A
            // seven-token line fails here, and none of the C1 fields change.
            if (fieldCount > 7)
            {
                try
                {
                    // Local alias for the shared RPEM sub-module. The assignments below write
                    // straight into it, which is how the parsed values reach whoever called
                    // ReadFromFile.
                    RPEMModule subModules = wq.SubModules.RPEM;
                    // The three option flags are parsed as integers and the rest as floats, each
                    // call also receiving the field's current value. Fields are assigned one at a
                    // time, so if an exception is raised partway down the list, the fields already
                    // assigned keep their new values.
                    subModules.INITRPEM = EVRALIX.Common.Parse.ParseInt(strArray[0], subModules.INITRPEM, "");
                    subModules.IRPEMWC = EVRALIX.Common.Parse.ParseInt(strArray[1], subModules.IRPEMWC, "");
                    subModules.IRPEMSD = EVRALIX.Common.Parse.ParseInt(strArray[2], subModules.IRPEMSD, "");
                    subModules.HRPEMIC = EVRALIX.Common.Parse.ParseFltSafe(strArray[3], subModules.HRPEMIC, "");
                    subModules.RPSO = EVRALIX.Common.Parse.ParseFltSafe(strArray[4], subModules.RPSO, "");
                    subModules.RPRO = EVRALIX.Common.Parse.ParseFltSafe(strArray[5], subModules.RPRO, "");
                    subModules.RPEO = EVRALIX.Common.Parse.ParseFltSafe(strArray[6], subModules.RPEO, "");
                    subModules.RPDO = EVRALIX.Common.Parse.ParseFltSafe(strArray[7], subModules.RPDO, "");
                    // More than ten tokens means at least eleven, enough for indices 8 to 10. With
                    // exactly 8, 9 or 10 tokens this block is skipped with no error logged, and
                    // the porewater fields keep what they held before.
                    if (fieldCount > 10)
                    {
                        subModules.SMNH4 = EVRALIX.Common.Parse.ParseFltSafe(strArray[8], subModules.SMNH4, "");
                        subModules.SMNO3 = EVRALIX.Common.Parse.ParseFltSafe(strArray[9], subModules.SMNO3, "");
                        subModules.SMPO4 = EVRALIX.Common.Parse.ParseFltSafe(strArray[10], subModules.SMPO4, "");
                    }
                }
                catch
                {
                    // An exception anywhere in the block, such as an index beyond the array the
                    // parser returned, is recorded against this card in the error log instead of
                    // being raised. ReadFromFile therefore carries on with the next line.
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                // A line with too few tokens is logged against the card as well, and nothing in
                // the sub-module is changed.
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
            }
            // AddToCheckin is reached only when neither the token count check nor the parse block
            // failed. A card with any logged error returns here.
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads eight float tokens into RPSOC, RPEOC, RPSNC, RPRNC, RPENC, RPSPC, RPRPC and RPEPC,
        /// in that order. This is the order of the column row CardHeader_C2 writes and of the C2
        /// line WriteToFile emits. Unlike C1 there are no optional trailing values; tokens after
        /// the eighth are ignored.
        /// </summary>
        public static void ReadCard_C02(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            // Same comment-skipping rule as C1: the whole header block, including the sample-value
            // line that starts with C, is passed over before the data line is taken.
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // The short-line branch below logs with 1 as the third code, while an exception in the
            // parse block logs with 2, so the two failures appear in the log with different codes.
            if (fieldCount > 7)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    // All eight values are floats, so an integer-looking token such as 3 is
                    // accepted like any other number. Order is the only thing tying a token to its
                    // field.
                    subModules.RPSOC = EVRALIX.Common.Parse.ParseFltSafe(strArray[0], subModules.RPSOC, "");
                    subModules.RPEOC = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.RPEOC, "");
                    subModules.RPSNC = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.RPSNC, "");
                    subModules.RPRNC = EVRALIX.Common.Parse.ParseFltSafe(strArray[3], subModules.RPRNC, "");
                    subModules.RPENC = EVRALIX.Common.Parse.ParseFltSafe(strArray[4], subModules.RPENC, "");
                    subModules.RPSPC = EVRALIX.Common.Parse.ParseFltSafe(strArray[5], subModules.RPSPC, "");
                    subModules.RPRPC = EVRALIX.Common.Parse.ParseFltSafe(strArray[6], subModules.RPRPC, "");
                    subModules.RPEPC = EVRALIX.Common.Parse.ParseFltSafe(strArray[7], subModules.RPEPC, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads eight floats for shoot growth, respiration and loss: PMRPS, FPRPR, RMRPS, rLRPS,
        /// FRPSD, rKHNPRPS, rKSH and rKHI. Every token is parsed the same way, so two columns
        /// swapped in the file are not detected here. They simply land in each other's fields.
        /// </summary>
        public static void ReadCard_C03(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // At least eight tokens are needed. A nine-token line parses the same eight fields and
            // ignores the ninth.
            if (fieldCount > 7)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    // Index 0 goes to PMRPS and index 7 to rKHI. FPRPR and FRPSD are read without
                    // any range check, even though the header text describes them as fractions.
                    subModules.PMRPS = EVRALIX.Common.Parse.ParseFltSafe(strArray[0], subModules.PMRPS, "");
                    subModules.FPRPR = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.FPRPR, "");
                    subModules.RMRPS = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.RMRPS, "");
                    subModules.rLRPS = EVRALIX.Common.Parse.ParseFltSafe(strArray[3], subModules.rLRPS, "");
                    subModules.FRPSD = EVRALIX.Common.Parse.ParseFltSafe(strArray[4], subModules.FRPSD, "");
                    subModules.rKHNPRPS = EVRALIX.Common.Parse.ParseFltSafe(strArray[5], subModules.rKHNPRPS, "");
                    subModules.rKSH = EVRALIX.Common.Parse.ParseFltSafe(strArray[6], subModules.rKSH, "");
                    subModules.rKHI = EVRALIX.Common.Parse.ParseFltSafe(strArray[7], subModules.rKHI, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads three floats for root respiration and loss and for detritus loss: RMRPR, rLRPR and
        /// rLRPD. The threshold is therefore more than two tokens. strArray starts as null here,
        /// but the out parameter replaces it before it is indexed.
        /// </summary>
        public static void ReadCard_C04(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray = null;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // Three tokens are enough. Two tokens fail the check, and all three fields keep their
            // earlier values.
            if (fieldCount > 2)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    subModules.RMRPR = EVRALIX.Common.Parse.ParseFltSafe(strArray[0], subModules.RMRPR, "");
                    subModules.rLRPR = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.rLRPR, "");
                    subModules.rLRPD = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.rLRPD, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads the root-to-shoot transport option iJRPRS as an integer, then five floats:
        /// rJRPRSC, rKRPORS, ROSR, rKRPRS and rISSS. This needs at least six tokens. The option
        /// value is stored as read, with no check that it is one of the listed choices.
        /// </summary>
        public static void ReadCard_C05(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // More than five tokens means at least six, for indices 0 to 5.
            if (fieldCount > 5)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    // iJRPRS is the only integer on this line. How a token written as a decimal,
                    // for example 1.0, is handled is up to the shared ParseInt routine.
                    subModules.iJRPRS = EVRALIX.Common.Parse.ParseInt(strArray[0], subModules.iJRPRS, "");
                    subModules.rJRPRSC = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.rJRPRSC, "");
                    subModules.rKRPORS = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.rKRPORS, "");
                    subModules.ROSR = EVRALIX.Common.Parse.ParseFltSafe(strArray[3], subModules.ROSR, "");
                    subModules.rKRPRS = EVRALIX.Common.Parse.ParseFltSafe(strArray[4], subModules.rKRPRS, "");
                    subModules.rISSS = EVRALIX.Common.Parse.ParseFltSafe(strArray[5], subModules.rISSS, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads IRPEME as an integer, then four floats: PMRPE, RMRPE, rLRPE and rKHNPRPE. More
        /// than four tokens means at least five, for indices 0 to 4.
        /// </summary>
        public static void ReadCard_C06(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            if (fieldCount > 4)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    // IRPEME is stored as given; nothing here clears the other epiphyte values
                    // when it is 0.
                    subModules.IRPEME = EVRALIX.Common.Parse.ParseInt(strArray[0], subModules.IRPEME, "");
                    subModules.PMRPE = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.PMRPE, "");
                    subModules.RMRPE = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.RMRPE, "");
                    subModules.rLRPE = EVRALIX.Common.Parse.ParseFltSafe(strArray[3], subModules.rLRPE, "");
                    subModules.rKHNPRPE = EVRALIX.Common.Parse.ParseFltSafe(strArray[4], subModules.rKHNPRPE, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads six floats for nutrient uptake half-saturation: nitrogen for shoot, root and
        /// epiphyte, then phosphorus for the same three. More than five tokens means at least six.
        /// </summary>
        public static void ReadCard_C07(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // A five-token line is rejected as a whole, so nitrogen values are not taken from a
            // line that lacks the phosphorus columns.
            if (fieldCount > 5)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    subModules.rKHNRPS = EVRALIX.Common.Parse.ParseFltSafe(strArray[0], subModules.rKHNRPS, "");
                    subModules.rKHNRPR = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.rKHNRPR, "");
                    subModules.rKHNRPE = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.rKHNRPE, "");
                    subModules.rKHPRPS = EVRALIX.Common.Parse.ParseFltSafe(strArray[3], subModules.rKHPRPS, "");
                    subModules.rKHPRPR = EVRALIX.Common.Parse.ParseFltSafe(strArray[4], subModules.rKHPRPR, "");
                    subModules.rKHPRPE = EVRALIX.Common.Parse.ParseFltSafe(strArray[5], subModules.rKHPRPE, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads eight temperature values for growth: the shoot pair TP1RPS/TP2RPS with its two
        /// coefficients, then the epiphyte pair TP1RPE/TP2RPE with its two. The reader accepts any
        /// order of lower and upper limit. QA_Check later warns when an upper limit is below its
        /// lower one.
        /// </summary>
        public static void ReadCard_C08(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // Needs at least eight tokens; the shoot and epiphyte groups cannot be set separately
            // from this card.
            if (fieldCount > 7)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    subModules.TP1RPS = EVRALIX.Common.Parse.ParseFltSafe(strArray[0], subModules.TP1RPS, "");
                    subModules.TP2RPS = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.TP2RPS, "");
                    subModules.rKTP1RPS = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.rKTP1RPS, "");
                    subModules.rKTP2RPS = EVRALIX.Common.Parse.ParseFltSafe(strArray[3], subModules.rKTP2RPS, "");
                    subModules.TP1RPE = EVRALIX.Common.Parse.ParseFltSafe(strArray[4], subModules.TP1RPE, "");
                    subModules.TP2RPE = EVRALIX.Common.Parse.ParseFltSafe(strArray[5], subModules.TP2RPE, "");
                    subModules.rKTP1RPE = EVRALIX.Common.Parse.ParseFltSafe(strArray[6], subModules.rKTP1RPE, "");
                    subModules.rKTP2RPE = EVRALIX.Common.Parse.ParseFltSafe(strArray[7], subModules.rKTP2RPE, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads six floats: HRPS, HOPT, rKeRPE, CChlRPE, rISSOM and rISSOEM. It needs more than
        /// five tokens, so all six positions must be present even though the header marks the first
        /// two as not used.
        /// </summary>
        public static void ReadCard_C09(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // A line holding only the four later values fails this check. The file must keep
            // placeholders in the first two columns.
            if (fieldCount > 5)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    subModules.HRPS = EVRALIX.Common.Parse.ParseFltSafe(strArray[0], subModules.HRPS, "");
                    subModules.HOPT = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.HOPT, "");
                    subModules.rKeRPE = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.rKeRPE, "");
                    subModules.CChlRPE = EVRALIX.Common.Parse.ParseFltSafe(strArray[3], subModules.CChlRPE, "");
                    subModules.rISSOM = EVRALIX.Common.Parse.ParseFltSafe(strArray[4], subModules.rISSOM, "");
                    subModules.rISSOEM = EVRALIX.Common.Parse.ParseFltSafe(strArray[5], subModules.rISSOEM, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads iSTOXRPE as an integer and then STOXS and STOXE as floats, needing more than two
        /// tokens. The values are stored whatever the header says about their use.
        /// </summary>
        public static void ReadCard_C10(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // Three tokens fill indices 0 to 2; anything after the third is ignored.
            if (fieldCount > 2)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    subModules.iSTOXRPE = EVRALIX.Common.Parse.ParseInt(strArray[0], subModules.iSTOXRPE, "");
                    subModules.STOXS = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.STOXS, "");
                    subModules.STOXE = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.STOXE, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads eight temperature values for respiration: the shoot pair TR1RPS/TR2RPS with its
        /// two coefficients, then the root pair TR1RPR/TR2RPR with its two. Epiphyte respiration
        /// limits come separately from C12.
        /// </summary>
        public static void ReadCard_C11(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // Needs at least eight tokens. QA_Check compares both upper/lower pairs after loading.
            if (fieldCount > 7)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    subModules.TR1RPS = EVRALIX.Common.Parse.ParseFltSafe(strArray[0], subModules.TR1RPS, "");
                    subModules.TR2RPS = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.TR2RPS, "");
                    subModules.rKTR1RPS = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.rKTR1RPS, "");
                    subModules.rKTR2RPS = EVRALIX.Common.Parse.ParseFltSafe(strArray[3], subModules.rKTR2RPS, "");
                    subModules.TR1RPR = EVRALIX.Common.Parse.ParseFltSafe(strArray[4], subModules.TR1RPR, "");
                    subModules.TR2RPR = EVRALIX.Common.Parse.ParseFltSafe(strArray[5], subModules.TR2RPR, "");
                    subModules.rKTR1RPR = EVRALIX.Common.Parse.ParseFltSafe(strArray[6], subModules.rKTR1RPR, "");
                    subModules.rKTR2RPR = EVRALIX.Common.Parse.ParseFltSafe(strArray[7], subModules.rKTR2RPR, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads the four epiphyte respiration temperature values: TR1RPE, TR2RPE, rKTR1RPE and
        /// rKTR2RPE. More than three tokens means at least four.
        /// </summary>
        public static void ReadCard_C12(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // Four tokens fill indices 0 to 3. With three, none of the epiphyte respiration values
            // change.
            if (fieldCount > 3)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    subModules.TR1RPE = EVRALIX.Common.Parse.ParseFltSafe(strArray[0], subModules.TR1RPE, "");
                    subModules.TR2RPE = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.TR2RPE, "");
                    subModules.rKTR1RPE = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.rKTR1RPE, "");
                    subModules.rKTR2RPE = EVRALIX.Common.Parse.ParseFltSafe(strArray[3], subModules.rKTR2RPE, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads six shoot carbon fractions: FCRrps, FCLrps and FCDrps for respired carbon, then
        /// FCRLrps, FCLLrps and FCDLrps for non-respired carbon. The reader does not require either
        /// group of three to sum to 1; QA_Check warns afterwards when a group's sum is off.
        /// </summary>
        public static void ReadCard_C13(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // More than five tokens means at least six. Both groups of three are read together
            // from one line.
            if (fieldCount > 5)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    // Example: a line "0.2 0.3 0.5 0.1 0.4 0.5" sets the respired group to 0.2,
                    // 0.3 and 0.5, summing to 1.0. It sets the non-respired group to 0.1, 0.4 and
                    // 0.5, also 1.0, so QA_Check stays quiet for C13.
                    subModules.FCRrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[0], subModules.FCRrps, "");
                    subModules.FCLrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.FCLrps, "");
                    subModules.FCDrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.FCDrps, "");
                    subModules.FCRLrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[3], subModules.FCRLrps, "");
                    subModules.FCLLrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[4], subModules.FCLLrps, "");
                    subModules.FCDLrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[5], subModules.FCDLrps, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads the root version of the C13 fractions. The first three tokens are respired
        /// refractory, labile and dissolved carbon (FCRrpr, FCLrpr, FCDrpr); the last three are the
        /// non-respired group (FCRLrpr, FCLLrpr, FCDLrpr).
        /// </summary>
        public static void ReadCard_C14(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // Needs six tokens. A shorter line is logged and leaves all six root fractions as they
            // were.
            if (fieldCount > 5)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    subModules.FCRrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[0], subModules.FCRrpr, "");
                    subModules.FCLrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.FCLrpr, "");
                    subModules.FCDrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.FCDrpr, "");
                    subModules.FCRLrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[3], subModules.FCRLrpr, "");
                    subModules.FCLLrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[4], subModules.FCLLrpr, "");
                    subModules.FCDLrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[5], subModules.FCDLrpr, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads the epiphyte version of the carbon fractions, three respired values then three
        /// non-respired values, into the rpe fields.
        /// </summary>
        public static void ReadCard_C15(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // At least six tokens are required. QA_Check checks each group of three against a
            // total of 1.
            if (fieldCount > 5)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    subModules.FCRrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[0], subModules.FCRrpe, "");
                    subModules.FCLrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.FCLrpe, "");
                    subModules.FCDrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.FCDrpe, "");
                    subModules.FCRLrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[3], subModules.FCRLrpe, "");
                    subModules.FCLLrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[4], subModules.FCLLrpe, "");
                    subModules.FCDLrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[5], subModules.FCDLrpe, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads the three detritus carbon fractions FCRLrpd, FCLLrpd and FCDLrpd. Detritus has
        /// only the loss group, so the line holds three values and needs more than two tokens.
        /// </summary>
        public static void ReadCard_C16(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // Three tokens fill indices 0 to 2. A two-token line leaves all three fractions
            // untouched.
            if (fieldCount > 2)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    subModules.FCRLrpd = EVRALIX.Common.Parse.ParseFltSafe(strArray[0], subModules.FCRLrpd, "");
                    subModules.FCLLrpd = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.FCLLrpd, "");
                    subModules.FCDLrpd = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.FCDLrpd, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads eight shoot phosphorus fractions: refractory, labile, dissolved and inorganic for
        /// respired phosphorus, then the same four for non-respired phosphorus. Each group of four
        /// is checked against a total of 1 only by QA_Check.
        /// </summary>
        public static void ReadCard_C17(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // More than seven tokens means at least eight, for the two groups of four.
            if (fieldCount > 7)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    subModules.FPRrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[0], subModules.FPRrps, "");
                    subModules.FPLrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.FPLrps, "");
                    subModules.FPDrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.FPDrps, "");
                    subModules.FPIrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[3], subModules.FPIrps, "");
                    subModules.FPRLrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[4], subModules.FPRLrps, "");
                    subModules.FPLLrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[5], subModules.FPLLrps, "");
                    subModules.FPDLrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[6], subModules.FPDLrps, "");
                    subModules.FPILrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[7], subModules.FPILrps, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads the root phosphorus fractions, four respired values (FPRrpr, FPLrpr, FPDrpr,
        /// FPIrpr) then four non-respired values (FPRLrpr through FPILrpr).
        /// </summary>
        public static void ReadCard_C18(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // Eight tokens are needed. A short line is logged and no root phosphorus fraction
            // changes.
            if (fieldCount > 7)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    subModules.FPRrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[0], subModules.FPRrpr, "");
                    subModules.FPLrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.FPLrpr, "");
                    subModules.FPDrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.FPDrpr, "");
                    subModules.FPIrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[3], subModules.FPIrpr, "");
                    subModules.FPRLrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[4], subModules.FPRLrpr, "");
                    subModules.FPLLrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[5], subModules.FPLLrpr, "");
                    subModules.FPDLrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[6], subModules.FPDLrpr, "");
                    subModules.FPILrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[7], subModules.FPILrpr, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads the epiphyte phosphorus fractions, four respired then four non-respired, into the
        /// rpe fields.
        /// </summary>
        public static void ReadCard_C19(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // At least eight tokens; index 3 and index 7 carry the inorganic shares of each group.
            if (fieldCount > 7)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    subModules.FPRrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[0], subModules.FPRrpe, "");
                    subModules.FPLrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.FPLrpe, "");
                    subModules.FPDrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.FPDrpe, "");
                    subModules.FPIrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[3], subModules.FPIrpe, "");
                    subModules.FPRLrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[4], subModules.FPRLrpe, "");
                    subModules.FPLLrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[5], subModules.FPLLrpe, "");
                    subModules.FPDLrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[6], subModules.FPDLrpe, "");
                    subModules.FPILrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[7], subModules.FPILrpe, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads the four detritus phosphorus fractions FPRLrpd, FPLLrpd, FPDLrpd and FPILrpd. More
        /// than three tokens means at least four.
        /// </summary>
        public static void ReadCard_C20(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // A three-token line fails here, so the inorganic share cannot be left out of the
            // line.
            if (fieldCount > 3)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    subModules.FPRLrpd = EVRALIX.Common.Parse.ParseFltSafe(strArray[0], subModules.FPRLrpd, "");
                    subModules.FPLLrpd = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.FPLLrpd, "");
                    subModules.FPDLrpd = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.FPDLrpd, "");
                    subModules.FPILrpd = EVRALIX.Common.Parse.ParseFltSafe(strArray[3], subModules.FPILrpd, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads eight shoot nitrogen fractions: refractory, labile, dissolved and ammonia for
        /// respired nitrogen, then the same four for non-respired nitrogen.
        /// </summary>
        public static void ReadCard_C21(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // Needs at least eight tokens, one per fraction in the two groups of four.
            if (fieldCount > 7)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    subModules.FNRrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[0], subModules.FNRrps, "");
                    subModules.FNLrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.FNLrps, "");
                    subModules.FNDrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.FNDrps, "");
                    subModules.FNIrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[3], subModules.FNIrps, "");
                    subModules.FNRLrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[4], subModules.FNRLrps, "");
                    subModules.FNLLrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[5], subModules.FNLLrps, "");
                    subModules.FNDLrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[6], subModules.FNDLrps, "");
                    subModules.FNILrps = EVRALIX.Common.Parse.ParseFltSafe(strArray[7], subModules.FNILrps, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads the root nitrogen fractions, respired group first (FNRrpr to FNIrpr) and
        /// non-respired group second (FNRLrpr to FNILrpr).
        /// </summary>
        public static void ReadCard_C22(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // Eight tokens are required. A seven-token line leaves every root nitrogen fraction
            // unchanged.
            if (fieldCount > 7)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    subModules.FNRrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[0], subModules.FNRrpr, "");
                    subModules.FNLrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.FNLrpr, "");
                    subModules.FNDrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.FNDrpr, "");
                    subModules.FNIrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[3], subModules.FNIrpr, "");
                    subModules.FNRLrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[4], subModules.FNRLrpr, "");
                    subModules.FNLLrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[5], subModules.FNLLrpr, "");
                    subModules.FNDLrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[6], subModules.FNDLrpr, "");
                    subModules.FNILrpr = EVRALIX.Common.Parse.ParseFltSafe(strArray[7], subModules.FNILrpr, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads the epiphyte nitrogen fractions, four respired then four non-respired, into the
        /// rpe fields.
        /// </summary>
        public static void ReadCard_C23(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // At least eight tokens. The ammonia shares sit at indices 3 and 7.
            if (fieldCount > 7)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    subModules.FNRrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[0], subModules.FNRrpe, "");
                    subModules.FNLrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.FNLrpe, "");
                    subModules.FNDrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.FNDrpe, "");
                    subModules.FNIrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[3], subModules.FNIrpe, "");
                    subModules.FNRLrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[4], subModules.FNRLrpe, "");
                    subModules.FNLLrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[5], subModules.FNLLrpe, "");
                    subModules.FNDLrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[6], subModules.FNDLrpe, "");
                    subModules.FNILrpe = EVRALIX.Common.Parse.ParseFltSafe(strArray[7], subModules.FNILrpe, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads the four detritus nitrogen fractions FNRLrpd, FNLLrpd, FNDLrpd and FNILrpd. More
        /// than three tokens means at least four.
        /// </summary>
        public static void ReadCard_C24(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // Four tokens fill indices 0 to 3; fewer are logged and nothing is set.
            if (fieldCount > 3)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    subModules.FNRLrpd = EVRALIX.Common.Parse.ParseFltSafe(strArray[0], subModules.FNRLrpd, "");
                    subModules.FNLLrpd = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.FNLLrpd, "");
                    subModules.FNDLrpd = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.FNDLrpd, "");
                    subModules.FNILrpd = EVRALIX.Common.Parse.ParseFltSafe(strArray[3], subModules.FNILrpd, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads the three shares FRPRRPG1, FRPRRPG2 and FRPRRPG3 of root-generated refractory
        /// matter. It needs more than two tokens. QA_Check warns when the three do not total 1
        /// within 0.0001.
        /// </summary>
        public static void ReadCard_C25(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while (!fi.EndOfStream && (line.StartsWith("C") || line.StartsWith("E") || (line.StartsWith("!") || line.StartsWith("*")) || (line.StartsWith("$") || line.StartsWith("#"))));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // Three tokens fill indices 0 to 2. For example, "0.65 0.2 0.15" sums to 1.0 and
            // passes the later check.
            if (fieldCount > 2)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    subModules.FRPRRPG1 = EVRALIX.Common.Parse.ParseFltSafe(strArray[0], subModules.FRPRRPG1, "");
                    subModules.FRPRRPG2 = EVRALIX.Common.Parse.ParseFltSafe(strArray[1], subModules.FRPRRPG2, "");
                    subModules.FRPRRPG3 = EVRALIX.Common.Parse.ParseFltSafe(strArray[2], subModules.FRPRRPG3, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads the output switches and frequencies as integers. Five values are required
        /// (ISRPEMSPAC, ISRPEMSPFR, ISRPEMTIME, ISRPEMTIFR, ISRPEMTILC), and a sixth, NRPEMEE, is
        /// optional.
        /// </summary>
        public static void ReadCard_C26(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            string[] strArray;
            string comment = "";
            int errorCount = 0;
            string line = "";
            do
            {
                // Unlike the earlier cards, comment detection here goes through IsCommentLine.
                // That check ignores leading whitespace, also treats lower-case c and e as comment
                // markers, and skips blank lines.
                line = fi.ReadLine();
            } while (!fi.EndOfStream && InputWQRPEM.IsCommentLine(line));
            int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
            // >= 5 is the same threshold as > 4. Five tokens set the first five fields, and
            // NRPEMEE is only touched when a sixth token exists.
            if (fieldCount >= 5)
            {
                try
                {
                    RPEMModule subModules = wq.SubModules.RPEM;
                    subModules.ISRPEMSPAC = EVRALIX.Common.Parse.ParseInt(strArray[0], subModules.ISRPEMSPAC, "");
                    subModules.ISRPEMSPFR = EVRALIX.Common.Parse.ParseInt(strArray[1], subModules.ISRPEMSPFR, "");
                    subModules.ISRPEMTIME = EVRALIX.Common.Parse.ParseInt(strArray[2], subModules.ISRPEMTIME, "");
                    subModules.ISRPEMTIFR = EVRALIX.Common.Parse.ParseInt(strArray[3], subModules.ISRPEMTIFR, "");
                    // ISRPEMTILC sizes the arrays that ReadCard_C27 allocates. A wrong count here
                    // changes how many of the following data lines C27 takes as output locations.
                    subModules.ISRPEMTILC = EVRALIX.Common.Parse.ParseInt(strArray[4], subModules.ISRPEMTILC, "");
                    // With exactly five tokens NRPEMEE keeps its earlier value and no error is
                    // logged.
                    if (fieldCount > 5)
                        subModules.NRPEMEE = EVRALIX.Common.Parse.ParseInt(strArray[5], subModules.NRPEMEE, "");
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads ISRPEMTILC rows of two integers into newly allocated IRPEMTS and JRPEMTS arrays,
        /// which replace any earlier ones. Unlike the other cards, it does not stop after one data
        /// line. It keeps reading until it has stored the requested number of rows or the stream
        /// ends.
        /// </summary>
        public static void ReadCard_C27(
          ref WaterQualityModule wq,
          StreamReader fi,
          string CardNo)
        {
            // No comment-skip loop runs before this card's data. The loop below filters blank and
            // comment lines one at a time as it reads rows.
            string[] strArray = null;
            string comment = "";
            int errorCount = 0;
            string line = "";
            try
            {
                RPEMModule subModules = wq.SubModules.RPEM;
                // The count comes from C26, so if C26 was never read, this uses whatever
                // ISRPEMTILC held before ReadFromFile started.
                int iSrpemtilc = subModules.ISRPEMTILC;
                // Both arrays are reallocated at the C26 count, so values from an earlier read are
                // discarded. A count of zero gives empty arrays, and the loop reads nothing. A
                // negative count makes the allocation throw, and the outer catch logs it with 0 as
                // the row code.
                subModules.IRPEMTS = new int[iSrpemtilc];
                subModules.JRPEMTS = new int[iSrpemtilc];
                int index = 0;
                // Both conditions are checked before each read, so the loop takes no lines beyond
                // the last requested row. The main loop in ReadFromFile then resumes on the next
                // line.
                while (!fi.EndOfStream && index < iSrpemtilc)
                {
                    // The ?. operator keeps a null return from ReadLine from failing at Trim.
                    // Blank and comment lines fall through the test below without advancing index.
                    line = fi.ReadLine()?.Trim();
                    if (!string.IsNullOrWhiteSpace(line) && !InputWQRPEM.IsCommentLine(line))
                    {
                        int fieldCount = InputUtilities.ParseDataLine(line, out strArray, out comment, true);
                        // A data line with only one token is logged under its 1-based row number
                        // and then skipped. index does not move, so the next good line fills the
                        // same slot. Tokens after the second are ignored.
                        if (fieldCount >= 2)
                        {
                            // Each ParseInt call here gets 0 as its second argument instead of a
                            // field value, since the arrays were just created.
                            subModules.IRPEMTS[index] = EVRALIX.Common.Parse.ParseInt(strArray[0], 0, "");
                            subModules.JRPEMTS[index] = EVRALIX.Common.Parse.ParseInt(strArray[1], 0, "");
                            ++index;
                        }
                        else
                        {
                            ++errorCount;
                            InputMaster.AddToErrorLog(CardNo, index + 1, 1, "efdc.inp");
                        }
                    }
                }
                // Example: ISRPEMTILC of 3 with the file ending after two good rows leaves index
                // at 2, so this logs row 3. The two rows read stay in the arrays, the third slot
                // stays 0, and the card is not checked in.
                if (index < iSrpemtilc)
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(CardNo, index + 1, 1, "efdc.inp");
                }
            }
            catch
            {
                // Any exception in the block above, including a failed allocation or a null
                // sub-module, is logged with row code 0 instead of a specific row number.
                ++errorCount;
                InputMaster.AddToErrorLog(CardNo, 0, 2, "efdc.inp");
            }
            if (errorCount != 0)
                return;
            InputWQRPEM.AddToCheckin(CardNo);
        }

        /// <summary>
        /// Decides whether a line carries no data for C26 and C27. Null, empty and whitespace-only
        /// lines count as comments. Otherwise only the first non-whitespace character matters,
        /// compared after upper-casing. So "c27 ..." and "  ! note" are comments, while "  12 5" is
        /// data.
        /// </summary>
        private static bool IsCommentLine(string line)
        {
            if (string.IsNullOrWhiteSpace(line))
                return true;
            // Trim runs before indexing, so [0] cannot fail: the whitespace check above has
            // already returned for any line that would trim to empty.
            char ch = char.ToUpperInvariant(line.Trim()[0]);
            switch (ch)
            {
                case 'C':
                case 'E':
                case '!':
                case '*':
                case '$':
                case '#':
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Reads the card file fileName under strWorkPath into the model's RPEM sub-module. A
        /// missing file is only logged. An exception while opening or reading is passed to
        /// ShowReadWriteFileError. Fields whose card is absent from the file keep what they held
        /// before the call, because each card reader assigns only the fields it parses.
        /// </summary>
        public static void ReadFromFile(Model mode, string strWorkPath, string fileName)
        {
            // The module is held in a local so it can be passed by ref to each card reader. The
            // readers mutate the same object the model holds.
            WaterQualityModule waterQualityModule = mode.WQModule;
            RPEMModule subModules = waterQualityModule.SubModules.RPEM;
            // The diagnostic working-file name is set to wqrpem.inp, whatever the fileName
            // argument is.
            IODiagnostic.Instance.WorkingFile = "wqrpem.inp";
            string path = Path.Combine(strWorkPath, fileName);
            if (!File.Exists(path))
            {
                // Nothing is read and nothing is reset when the file is missing, so the sub-module
                // keeps its current values.
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Error: File {0} does not exist!", new object[1]
                {
          fileName
                });
            }
            else
            {
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Reading " + fileName);
                string line = "";
                string cardToken;
                // Counts lines starting with #C1 within this one read, so the conversion notice
                // below prints at most once per file.
                int hashC1Count = 0;
                try
                {
                    // FileShare.ReadWrite lets the file open even while another handle has it open
                    // for writing.
                    StreamReader streamReader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                    try
                    {
                        // Each pass reads one line, but a dispatched card reader takes further
                        // lines from the same reader. When it returns, this loop continues from
                        // the line after the data that reader consumed.
                        while (!streamReader.EndOfStream)
                        {
                            line = streamReader.ReadLine();
                            // Upper-casing makes the #C1 test case-insensitive, so "#c1" is
                            // handled the same way.
                            if (line.ToUpper().StartsWith("#C1"))
                            {
                                ++hashC1Count;
                                if (hashC1Count == 1)
                                    Console.WriteLine("Importing vEFDC and converting to EFDC+");
                                // Dropping the leading # turns "#C1 ..." into "C1 ...", so the
                                // pattern below finds C1 and the line is dispatched like an
                                // ordinary C1 title.
                                line = line.Substring(1);
                            }
                            // The trimmed copy is used only for token detection. A card reader
                            // reads its own lines from the stream and does not see this one again.
                            string trimmed = line.Trim();
                            // The pattern is not anchored. It finds the first C followed by digits
                            // and then whitespace anywhere in the trimmed line, so "C13 Effects Of
                            // Shoot Respiration" yields "C13 ", while a bare "C0" has nothing
                            // after it and yields no match. Each header has two lines with a
                            // token, its title and its column row. The title triggers the reader,
                            // which then skips the column row as a comment.
                            Match match = Regex.Match(trimmed, "(C[0-9]+[0-9A-Z]*)\\s+", RegexOptions.IgnoreCase);
                            // Trimming removes the whitespace the pattern required, leaving for
                            // example "C13". The string comparisons that follow are
                            // case-sensitive.
                            cardToken = match.Success ? match.Value.Trim() : string.Empty;
                            // A line starting with two dashes reads one more line into line. The
                            // next pass overwrites it before it is looked at, so that following
                            // line is never checked for a card token.
                            if (trimmed.StartsWith("--"))
                                line = streamReader.ReadLine();
                            else if (cardToken == "C1")
                                InputWQRPEM.ReadCard_C01(ref waterQualityModule, streamReader, "C1");
                            else if (cardToken == "C2")
                                InputWQRPEM.ReadCard_C02(ref waterQualityModule, streamReader, "C2");
                            else if (cardToken == "C3")
                                InputWQRPEM.ReadCard_C03(ref waterQualityModule, streamReader, "C3");
                            else if (cardToken == "C4")
                                InputWQRPEM.ReadCard_C04(ref waterQualityModule, streamReader, "C4");
                            else if (cardToken == "C5")
                                InputWQRPEM.ReadCard_C05(ref waterQualityModule, streamReader, "C5");
                            else if (cardToken == "C6")
                                InputWQRPEM.ReadCard_C06(ref waterQualityModule, streamReader, "C6");
                            else if (cardToken == "C7")
                                InputWQRPEM.ReadCard_C07(ref waterQualityModule, streamReader, "C7");
                            else if (cardToken == "C8")
                                InputWQRPEM.ReadCard_C08(ref waterQualityModule, streamReader, "C8");
                            else if (cardToken == "C9")
                                InputWQRPEM.ReadCard_C09(ref waterQualityModule, streamReader, "C9");
                            else if (cardToken == "C10")
                                InputWQRPEM.ReadCard_C10(ref waterQualityModule, streamReader, "C10");
                            else if (cardToken == "C11")
                                InputWQRPEM.ReadCard_C11(ref waterQualityModule, streamReader, "C11");
                            else if (cardToken == "C12")
                                InputWQRPEM.ReadCard_C12(ref waterQualityModule, streamReader, "C12");
                            else if (cardToken == "C13")
                                InputWQRPEM.ReadCard_C13(ref waterQualityModule, streamReader, "C13");
                            else if (cardToken == "C14")
                                InputWQRPEM.ReadCard_C14(ref waterQualityModule, streamReader, "C14");
                            else if (cardToken == "C15")
                                InputWQRPEM.ReadCard_C15(ref waterQualityModule, streamReader, "C15");
                            else if (cardToken == "C16")
                                InputWQRPEM.ReadCard_C16(ref waterQualityModule, streamReader, "C16");
                            else if (cardToken == "C17")
                                InputWQRPEM.ReadCard_C17(ref waterQualityModule, streamReader, "C17");
                            else if (cardToken == "C18")
                                InputWQRPEM.ReadCard_C18(ref waterQualityModule, streamReader, "C18");
                            else if (cardToken == "C19")
                                InputWQRPEM.ReadCard_C19(ref waterQualityModule, streamReader, "C19");
                            else if (cardToken == "C20")
                                InputWQRPEM.ReadCard_C20(ref waterQualityModule, streamReader, "C20");
                            else if (cardToken == "C21")
                                InputWQRPEM.ReadCard_C21(ref waterQualityModule, streamReader, "C21");
                            else if (cardToken == "C22")
                                InputWQRPEM.ReadCard_C22(ref waterQualityModule, streamReader, "C22");
                            else if (cardToken == "C23")
                                InputWQRPEM.ReadCard_C23(ref waterQualityModule, streamReader, "C23");
                            else if (cardToken == "C24")
                                InputWQRPEM.ReadCard_C24(ref waterQualityModule, streamReader, "C24");
                            else if (cardToken == "C25")
                                InputWQRPEM.ReadCard_C25(ref waterQualityModule, streamReader, "C25");
                            else if (cardToken == "C26")
                                InputWQRPEM.ReadCard_C26(ref waterQualityModule, streamReader, "C26");
                            else if (cardToken == "C27")
                                InputWQRPEM.ReadCard_C27(ref waterQualityModule, streamReader, "C27");
                        }
                    }
                    finally
                    {
                        streamReader?.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    // Errors raised inside a card reader are caught there and never reach this
                    // handler. This catch sees failures in opening the file, in ReadLine, or in
                    // the token matching itself.
                    CommonLib.ShowReadWriteFileError(fileName, ex, true);
                }
            }
        }

        /// <summary>
        /// Logs warnings about RPEM values already loaded and changes nothing. It runs only when
        /// the module's ISRPEM is at least 1. Each temperature check warns when an upper limit is
        /// below its lower one. Each fraction group warns when its float sum falls outside 0.9999
        /// to 1.0001.
        /// </summary>
        public static void QA_Check(Model model)
        {
            WaterQualityModule wqModule = model.WQModule;
            // With ISRPEM at 0 or below no check runs, so values read from the card file are not
            // validated here.
            if (wqModule.ISRPEM < 1)
                return;
            // Example: TR1RPE of 20 and TR2RPE of 15 log a warning. Equal limits pass because the
            // test is strictly less than.
            if (wqModule.SubModules.RPEM.TR2RPE < wqModule.SubModules.RPEM.TR1RPE)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: Temperature Effects: Upper Limit < Lower Limit for Epiphyte Respiration.");
            if (wqModule.SubModules.RPEM.TP2RPE < wqModule.SubModules.RPEM.TP1RPE)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: Temperature Effects: Upper Limit < Lower Limit for Epiphyte Growth.");
            if (wqModule.SubModules.RPEM.TR2RPS < wqModule.SubModules.RPEM.TR1RPS)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: TemperaturFCRLrps FCLLrps FCDLrpse Effects: Upper Limit < Lower Limit for Shoot Respiration.");
            // Root respiration uses the C11 pair TR1RPR/TR2RPR; the check only logs and leaves the
            // values as read.
            if (wqModule.SubModules.RPEM.TR2RPR < wqModule.SubModules.RPEM.TR1RPR)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: Temperature Effects: Upper Limit < Lower Limit for Root Respiration.");
            // Shoot growth uses the C8 pair TP1RPS/TP2RPS, the same comparison as for epiphyte
            // growth above.
            if (wqModule.SubModules.RPEM.TP2RPS < wqModule.SubModules.RPEM.TP1RPS)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: Temperature Effects: Upper Limit < Lower Limit for Shoot Growth.");
            // Example: 0.3 + 0.3 + 0.4 sums to 1.0 and passes, while 0.3 + 0.3 + 0.3 gives 0.9,
            // which is below 0.9999 and warns. The band of 0.0001 on each side absorbs small float
            // rounding in sums of decimal fractions.
            float sumFCrps = wqModule.SubModules.RPEM.FCRrps + wqModule.SubModules.RPEM.FCLrps + wqModule.SubModules.RPEM.FCDrps;
            if (sumFCrps < 0.9999 || sumFCrps > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C13  ERROR!  Sum of FCRrps + FCLrps + FCDrps should = 1.0");
            // The non-respired group is checked apart from the respired one, so each group of
            // three must reach 1 on its own.
            float sumFCLrps = wqModule.SubModules.RPEM.FCRLrps + wqModule.SubModules.RPEM.FCLLrps + wqModule.SubModules.RPEM.FCDLrps;
            if (sumFCLrps < 0.9999 || sumFCLrps > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C13  ERROR!  Sum of FCRLrps + FCLLrps + FCDLrps should = 1.0");
            float sumFCrpr = wqModule.SubModules.RPEM.FCRrpr + wqModule.SubModules.RPEM.FCLrpr + wqModule.SubModules.RPEM.FCDrpr;
            if (sumFCrpr < 0.9999 || sumFCrpr > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C14  ERROR!  Sum of FCRrpr + FCLrpr + FCDrpr should = 1.0");
            float sumFCLrpr = wqModule.SubModules.RPEM.FCRLrpr + wqModule.SubModules.RPEM.FCLLrpr + wqModule.SubModules.RPEM.FCDLrpr;
            if (sumFCLrpr < 0.9999 || sumFCLrpr > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C14  ERROR!  Sum of FCRLrpr + FCLLrpr + FCDLrpr should = 1.0");
            float sumFCrpe = wqModule.SubModules.RPEM.FCRrpe + wqModule.SubModules.RPEM.FCLrpe + wqModule.SubModules.RPEM.FCDrpe;
            if (sumFCrpe < 0.9999 || sumFCrpe > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C15  ERROR!  Sum of FCRrpe + FCLrpe + FCDrpe should = 1.0");
            float sumFCLrpe = wqModule.SubModules.RPEM.FCRLrpe + wqModule.SubModules.RPEM.FCLLrpe + wqModule.SubModules.RPEM.FCDLrpe;
            if (sumFCLrpe < 0.9999 || sumFCLrpe > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C15  ERROR!  Sum of FCRLrpe + FCLLrpe + FCDLrpe should = 1.0");
            // Detritus has only the loss group, so one check covers its three carbon fractions.
            float sumFCLrpd = wqModule.SubModules.RPEM.FCRLrpd + wqModule.SubModules.RPEM.FCLLrpd + wqModule.SubModules.RPEM.FCDLrpd;
            if (sumFCLrpd < 0.9999 || sumFCLrpd > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C16  ERROR!  Sum of FCRLrpd + FCLLrpd + FCDLrpd should = 1.0");
            // Phosphorus groups have four members, including the inorganic share, so the four
            // values must total 1 within the same band. Example: 0.2 + 0.2 + 0.3 + 0.3 = 1.0
            // passes.
            float sumFPrps = wqModule.SubModules.RPEM.FPRrps + wqModule.SubModules.RPEM.FPLrps + wqModule.SubModules.RPEM.FPDrps + wqModule.SubModules.RPEM.FPIrps;
            if (sumFPrps < 0.9999 || sumFPrps > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C17  ERROR!  Sum of FPRrps + FPLrps + FPDrps + FPIrps should = 1.0");
            float sumFPLrps = wqModule.SubModules.RPEM.FPRLrps + wqModule.SubModules.RPEM.FPLLrps + wqModule.SubModules.RPEM.FPDLrps + wqModule.SubModules.RPEM.FPILrps;
            if (sumFPLrps < 0.9999 || sumFPLrps > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C17  ERROR!  Sum of FPRLrps + FPLLrps + FPDLrps + FPILrps should = 1.0");
            float sumFPrpr = wqModule.SubModules.RPEM.FPRrpr + wqModule.SubModules.RPEM.FPLrpr + wqModule.SubModules.RPEM.FPDrpr + wqModule.SubModules.RPEM.FPIrpr;
            if (sumFPrpr < 0.9999 || sumFPrpr > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C18  ERROR!  Sum of FPRrpr + FPLrpr + FPDrpr + FPIrpr should = 1.0");
            float sumFPLrpr = wqModule.SubModules.RPEM.FPRLrpr + wqModule.SubModules.RPEM.FPLLrpr + wqModule.SubModules.RPEM.FPDLrpr + wqModule.SubModules.RPEM.FPILrpr;
            if (sumFPLrpr < 0.9999 || sumFPLrpr > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C18  ERROR!  Sum of FPRLrpr + FPLLrpr + FPDLrpr + FPILrpr should = 1.0");
            float sumFPLrprAgain = wqModule.SubModules.RPEM.FPRLrpr + wqModule.SubModules.RPEM.FPLLrpr + wqModule.SubModules.RPEM.FPDLrpr + wqModule.SubModules.RPEM.FPILrpr;
            if (sumFPLrprAgain < 0.9999 || sumFPLrprAgain > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C18  ERROR!  Sum of FPRLrpr + FPLLrpr + FPDLrpr + FPILrpr should = 1.0");
            float sumFPrpe = wqModule.SubModules.RPEM.FPRrpe + wqModule.SubModules.RPEM.FPLrpe + wqModule.SubModules.RPEM.FPDrpe + wqModule.SubModules.RPEM.FPIrpe;
            if (sumFPrpe < 0.9999 || sumFPrpe > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C19  ERROR!  Sum of FPRrpe + FPLrpe + FPDrpe + FPIrpe should = 1.0");
            float sumFPLrpe = wqModule.SubModules.RPEM.FPRLrpe + wqModule.SubModules.RPEM.FPLLrpe + wqModule.SubModules.RPEM.FPDLrpe + wqModule.SubModules.RPEM.FPILrpe;
            if (sumFPLrpe < 0.9999 || sumFPLrpe > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C19  ERROR!  Sum of FPRLrpe + FPLLrpe + FPDLrpe + FPILrpe should = 1.0");
            // The detritus phosphorus group is checked as four values, matching the four read from
            // C20.
            float sumFPLrpd = wqModule.SubModules.RPEM.FPRLrpd + wqModule.SubModules.RPEM.FPLLrpd + wqModule.SubModules.RPEM.FPDLrpd + wqModule.SubModules.RPEM.FPILrpd;
            if (sumFPLrpd < 0.9999 || sumFPLrpd > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C20  ERROR!  Sum of FPRLrpd + FPLLrpd + FPDLrpd + FPILrpd should = 1.0");
            // Nitrogen groups follow the phosphorus pattern, four fractions each with the ammonia
            // share last.
            float sumFNrps = wqModule.SubModules.RPEM.FNRrps + wqModule.SubModules.RPEM.FNLrps + wqModule.SubModules.RPEM.FNDrps + wqModule.SubModules.RPEM.FNIrps;
            if (sumFNrps < 0.9999 || sumFNrps > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C21  ERROR!  Sum of FNRrps + FNLrps + FNDrps + FNIrps should = 1.0");
            float sumFNLrps = wqModule.SubModules.RPEM.FNRLrps + wqModule.SubModules.RPEM.FNLLrps + wqModule.SubModules.RPEM.FNDLrps + wqModule.SubModules.RPEM.FNILrps;
            if (sumFNLrps < 0.9999 || sumFNLrps > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C21  ERROR!  Sum of FNRLrps + FNLLrps + FNDLrps + FNILrps should = 1.0");
            float sumFNrpr = wqModule.SubModules.RPEM.FNRrpr + wqModule.SubModules.RPEM.FNLrpr + wqModule.SubModules.RPEM.FNDrpr + wqModule.SubModules.RPEM.FNIrpr;
            if (sumFNrpr < 0.9999 || sumFNrpr > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C22  ERROR!  Sum of FNRrpr + FNLrpr + FNDrpr + FNIrpr should = 1.0");
            float sumFNLrpr = wqModule.SubModules.RPEM.FNRLrpr + wqModule.SubModules.RPEM.FNLLrpr + wqModule.SubModules.RPEM.FNDLrpr + wqModule.SubModules.RPEM.FNILrpr;
            if (sumFNLrpr < 0.9999 || sumFNLrpr > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C22  ERROR!  Sum of FNRLrpr + FNLLrpr + FNDLrpr + FNILrpr should = 1.0");
            float sumFNrpe = wqModule.SubModules.RPEM.FNRrpe + wqModule.SubModules.RPEM.FNLrpe + wqModule.SubModules.RPEM.FNDrpe + wqModule.SubModules.RPEM.FNIrpe;
            if (sumFNrpe < 0.9999 || sumFNrpe > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C23  ERROR!  Sum of FNRrpe + FNLrpe + FNDrpe + FNIrpe should = 1.0");
            float sumFNLrpe = wqModule.SubModules.RPEM.FNRLrpe + wqModule.SubModules.RPEM.FNLLrpe + wqModule.SubModules.RPEM.FNDLrpe + wqModule.SubModules.RPEM.FNILrpe;
            if (sumFNLrpe < 0.9999 || sumFNLrpe > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C23  ERROR!  Sum of FNRLrpe + FNLLrpe + FNDLrpe + FNILrpe should = 1.0");
            // The detritus nitrogen check covers the four C24 values.
            float sumFNLrpd = wqModule.SubModules.RPEM.FNRLrpd + wqModule.SubModules.RPEM.FNLLrpd + wqModule.SubModules.RPEM.FNDLrpd + wqModule.SubModules.RPEM.FNILrpd;
            if (sumFNLrpd < 0.9999 || sumFNLrpd > 1.0001)
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C24  ERROR!  Sum of FNRLrpd + FNLLrpd + FNDLrpd + FNILrpd should = 1.0");
            // The last check is written as an early return when the sum is inside the band. A sum
            // outside the band falls through to the warning.
            float sumFRPRRPG = wqModule.SubModules.RPEM.FRPRRPG1 + wqModule.SubModules.RPEM.FRPRRPG2 + wqModule.SubModules.RPEM.FRPRRPG3;
            if (sumFRPRRPG >= 0.9999 && sumFRPRRPG <= 1.0001)
                return;
            EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: C25  ERROR!  Sum of FRPRRPG1 + FRPRRPG2 + FRPRRPG3 should = 1.0");
        }

        /// <summary>
        /// Fills per-cell shoot, root, epiphyte and detritus biomass. ICOption 0 applies the
        /// constant C1 values, 1 reads a spatial file of I J rows, 2 reads a restart file of
        /// cell-ID rows, and any other value does nothing. The RP_ arrays are indexed by cell ID
        /// minus 1, and IRPEM holds those zero-based indices. All of them must already be large
        /// enough, since nothing here resizes them.
        /// </summary>
        public static void ReadFromICFile(
          Model model,
          RPEMModule rpem,
          string strWorkPath,
          string fileName,
          int ICOption)
        {
            _ = model.WQModule;
            // Option 0 reads no file. It only revisits cells already listed in IRPEM from slot 0
            // to nRPEMCells - 1, and adds none.
            if (ICOption == 0)
            {
                for (int index = 0; index < rpem.nRPEMCells; ++index)
                {
                    // IRPEM holds ID minus 1, so adding 1 gives back the ID passed to Cell.
                    // Example: a stored 9 looks up cell ID 10.
                    Cell byId = model.Grid.Cell(rpem.IRPEM[index] + 1);
                    // Only cells no deeper than HRPEMIC get the constant biomass. With HRPEMIC
                    // 2.0, a cell of depth 1.5 gets RPSO, RPRO, RPEO and RPDO, while a cell of
                    // depth 3.0 keeps whatever values it already had.
                    if (byId.Depth <= rpem.HRPEMIC)
                    {
                        rpem.IRPEM[index] = byId.ID - 1;
                        rpem.RP_Shoot[byId.ID - 1] = rpem.RPSO;
                        rpem.RP_Root[byId.ID - 1] = rpem.RPRO;
                        rpem.RP_Epiphyte[byId.ID - 1] = rpem.RPEO;
                        rpem.RP_Detritus[byId.ID - 1] = rpem.RPDO;
                    }
                }
            }
            else if (ICOption == 1)
            {
                // Tries the given name first, then wqrpemsic.inp, then rpemsic.inp, all in
                // strWorkPath. If none exists, it logs the original argument and returns without
                // touching the sub-module.
                string path = Path.Combine(strWorkPath, fileName);
                if (!File.Exists(path))
                {
                    path = Path.Combine(strWorkPath, "wqrpemsic.inp");
                    if (!File.Exists(path))
                    {
                        path = Path.Combine(strWorkPath, "rpemsic.inp");
                        if (!File.Exists(path))
                        {
                            EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Error: File {0} does not exist!", new object[1]
                            {
                fileName
                            });
                            return;
                        }
                    }
                }
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Reading " + fileName);
                string firstLine = "";
                try
                {
                    StreamReader streamReader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                    try
                    {
                        // The count is reset before reading. If the first line is not a single
                        // number, the count stays 0 until the reconciliation at the end.
                        rpem.nRPEMCells = 0;
                        string[] data;
                        string comment;
                        do
                        {
                            // Each line is trimmed before the comment test, so indented comment
                            // markers are caught. The loop also stops at end of stream, leaving
                            // the last line in firstLine.
                            firstLine = streamReader.ReadLine().Trim();
                        }
                        while (!streamReader.EndOfStream && (string.IsNullOrEmpty(firstLine) || EVRALIX.Common.Parse.Comments.Contains<char>(firstLine[0])));
                        int index = 0;
                        // A first line with one token is taken as the declared cell count, as
                        // WriteToICFile writes it. A first line with several tokens is not loaded
                        // as a cell row. The count then stays 0 and is set from the rows read at
                        // the end.
                        data = firstLine.Split(EVRALIX.Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (data != null && data.Length == 1)
                            rpem.nRPEMCells = EVRALIX.Common.Parse.ParseInt(data[0], rpem.nRPEMCells, "");
                        // firstLine does not change inside the loop and holds the first non-comment
                        // line throughout, so reading continues until end of file. ReadDataLine
                        // supplies each row.
                        while (!streamReader.EndOfStream && !string.IsNullOrWhiteSpace(firstLine))
                        {
                            InputUtilities.ReadDataLine(streamReader, out data, out comment);
                            // Rows need at least six tokens: I, J and the four biomass values.
                            // Extra tokens are ignored, and shorter rows are skipped without a
                            // message.
                            if (data != null && data.Length >= 6)
                            {
                                Cell byIjk = model.Grid.Cell(EVRALIX.Common.Parse.ParseInt(data[0], 0, ""), EVRALIX.Common.Parse.ParseInt(data[1], 0, ""));
                                if (byIjk != null)
                                {
                                    // index counts only accepted rows, so IRPEM fills from slot 0
                                    // with no gaps, whatever rows were skipped.
                                    rpem.IRPEM[index] = byIjk.ID - 1;
                                    // Each biomass call also gets the cell's current value. The
                                    // four values are stored at ID minus 1, the same slot used by
                                    // option 0 and by WriteToICFile.
                                    rpem.RP_Shoot[byIjk.ID - 1] = EVRALIX.Common.Parse.ParseFltSafe(data[2], rpem.RP_Shoot[byIjk.ID - 1], "");
                                    rpem.RP_Root[byIjk.ID - 1] = EVRALIX.Common.Parse.ParseFltSafe(data[3], rpem.RP_Root[byIjk.ID - 1], "");
                                    rpem.RP_Epiphyte[byIjk.ID - 1] = EVRALIX.Common.Parse.ParseFltSafe(data[4], rpem.RP_Epiphyte[byIjk.ID - 1], "");
                                    rpem.RP_Detritus[byIjk.ID - 1] = EVRALIX.Common.Parse.ParseFltSafe(data[5], rpem.RP_Detritus[byIjk.ID - 1], "");
                                    ++index;
                                }
                            }
                        }
                        // Example: a declared count of 5 with four accepted rows logs a warning
                        // and sets nRPEMCells to 4, so later loops over IRPEM see only filled
                        // slots.
                        if (rpem.nRPEMCells != index)
                        {
                            EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: Number of specified RPEM cells (" + rpem.nRPEMCells.ToString() + ") does not match the number of valid entries (" + index.ToString() + ").  Resetting to number of valid entries.");
                            rpem.nRPEMCells = index;
                        }
                    }
                    finally
                    {
                        streamReader?.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    // An exception here, for instance an index past the end of IRPEM when the file
                    // has more rows than the array holds, leaves the rows read so far in place.
                    // nRPEMCells then keeps its reset value of 0.
                    CommonLib.ShowReadWriteFileError(fileName, ex, true);
                }
            }
            else
            {
                // Only option 2 remains; any other ICOption value returns without reading.
                if (ICOption != 2)
                    return;
                string path = Path.Combine(strWorkPath, fileName);
                if (!File.Exists(path))
                {
                    // The restart fallbacks are wqrpemrst.inp, then rpemrst.inp, tried in
                    // strWorkPath in that order after the given name.
                    path = Path.Combine(strWorkPath, "wqrpemrst.inp");
                    if (!File.Exists(path))
                    {
                        path = Path.Combine(strWorkPath, "rpemrst.inp");
                        if (!File.Exists(path))
                        {
                            EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Error: File {0} does not exist!", new object[1]
                            {
                fileName
                            });
                            return;
                        }
                    }
                }
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Reading " + fileName);
                string firstLine = "";
                try
                {
                    StreamReader streamReader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                    try
                    {
                        rpem.nRPEMCells = 0;
                        string[] data;
                        string comment;
                        // The first meaningful line is read and not parsed. WriteToICFile puts the
                        // start time there for INITRPEM 2, so it is not treated as a row.
                        do
                        {
                            firstLine = streamReader.ReadLine().Trim();
                        }
                        while (!streamReader.EndOfStream && (string.IsNullOrEmpty(firstLine) || EVRALIX.Common.Parse.Comments.Contains<char>(firstLine[0])));
                        int index = 0;
                        while (!streamReader.EndOfStream && !string.IsNullOrWhiteSpace(firstLine))
                        {
                            InputUtilities.ReadDataLine(streamReader, out data, out comment);
                            // At least five tokens are needed: the cell ID plus the four biomass
                            // values.
                            if (data != null && data.Length >= 5)
                            {
                                // The file holds ID + 1, as written by WriteToICFile, so
                                // subtracting 1 gives the ID. Example: cell ID 10 is written as
                                // 11, read back as Cell(10), and stored in IRPEM as 9.
                                Cell byId = model.Grid.Cell(EVRALIX.Common.Parse.ParseInt(data[0], 0, "") - 1);
                                if (byId != null)
                                {
                                    rpem.IRPEM[index] = byId.ID - 1;
                                    rpem.RP_Shoot[byId.ID - 1] = EVRALIX.Common.Parse.ParseFltSafe(data[1], rpem.RP_Shoot[byId.ID - 1], "");
                                    rpem.RP_Root[byId.ID - 1] = EVRALIX.Common.Parse.ParseFltSafe(data[2], rpem.RP_Root[byId.ID - 1], "");
                                    rpem.RP_Epiphyte[byId.ID - 1] = EVRALIX.Common.Parse.ParseFltSafe(data[3], rpem.RP_Epiphyte[byId.ID - 1], "");
                                    rpem.RP_Detritus[byId.ID - 1] = EVRALIX.Common.Parse.ParseFltSafe(data[4], rpem.RP_Detritus[byId.ID - 1], "");
                                    ++index;
                                }
                            }
                        }
                        // This format has no declared count, so the count is simply the number of
                        // accepted rows.
                        rpem.nRPEMCells = index;
                    }
                    finally
                    {
                        streamReader?.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    CommonLib.ShowReadWriteFileError(fileName, ex, true);
                }
            }
        }

        /// <summary>
        /// Writes the per-cell biomass file in the layout INITRPEM selects. A value of 1 gives the
        /// commented I J format read by option 1 of ReadFromICFile; 2 gives the start-time plus
        /// cell-ID format read by option 2. The file is created before INITRPEM is checked, so for
        /// 0 or any other value it is left empty. fileFormat is not consulted.
        /// </summary>
        public static void WriteToICFile(Model model, string strPath, string fileName, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            WaterQualityModule wqModule = model.WQModule;
            RPEMModule subModules = wqModule.SubModules.RPEM;
            try
            {
                // Only the file name is lower-cased; strPath is used as given.
                StreamWriter streamWriter = new StreamWriter(Path.Combine(strPath, fileName.ToLower()));
                try
                {
                    if (subModules.INITRPEM != 0)
                    {
                        if (subModules.INITRPEM == 1)
                        {
                            // Every header line starts with C, which the shared comment set used
                            // by ReadFromICFile is expected to skip before it reaches the count
                            // line.
                            streamWriter.WriteLine("C  {0} - WQ RPEM INITIAL CONDITIONS FILE - Version: {1}", (object)fileName, (object)BoundaryConditions.EFDC_Data.Version);
                            streamWriter.WriteLine("C  Project: " + model.ProjectTitle);
                            streamWriter.WriteLine("C **    Spatially varying initial conditions for rooted plants and epiphytes.");
                            streamWriter.WriteLine("C **    Units:   mg Carbon/m^2");
                            streamWriter.WriteLine("C ** First data line NDATA - number of cells having rooted plants");
                            streamWriter.WriteLine("C **    followed by NDATA lines of form:");
                            streamWriter.WriteLine("C ** I   J   RPS (SHOOTS)  RPR (ROOTS)  RPE (EPIPHYTES)  RPD (DETRITUS)");
                            // The count written is nRPEMCells, even though rows for cells that
                            // cannot be found are skipped below. ReadFromICFile reports such a
                            // difference and resets its count to the rows it accepted.
                            streamWriter.WriteLine(" {0,5:D}", (object)subModules.nRPEMCells);
                            for (int index = 0; index < subModules.nRPEMCells; ++index)
                            {
                                Cell byId = model.Grid.Cell(subModules.IRPEM[index] + 1);
                                if (byId != null)
                                {
                                    streamWriter.WriteLine(" {0,5:D} {1,4:D} {2,13:G} {3,12:G} {4,16:G} {5,14:G}", (object)byId.Col, (object)byId.Row, (object)subModules.RP_Shoot[subModules.IRPEM[index]], (object)subModules.RP_Root[subModules.IRPEM[index]], (object)subModules.RP_Epiphyte[subModules.IRPEM[index]], (object)subModules.RP_Detritus[subModules.IRPEM[index]]);
                                }
                            }
                        }
                        else if (subModules.INITRPEM == 2)
                        {
                            // The start time takes the first line. The restart reader skips that
                            // line and never parses it.
                            streamWriter.WriteLine(model.JsonInputData.RunControl.Timing.StartTime);
                            for (int index = 0; index < subModules.nRPEMCells; ++index)
                            {
                                Cell byId = model.Grid.Cell(subModules.IRPEM[index] + 1);
                                if (byId != null)
                                {
                                    // ID + 1 is right-aligned in 4 characters. An ID with more
                                    // digits widens the column instead of being truncated, and the
                                    // reader splits on separators, not fixed positions.
                                    streamWriter.WriteLine(" {0,4:D} {1,12:G} {2,12:G} {3,12:G} {4,12:G}", (object)(byId.ID + 1), (object)subModules.RP_Shoot[subModules.IRPEM[index]], (object)subModules.RP_Root[subModules.IRPEM[index]], (object)subModules.RP_Epiphyte[subModules.IRPEM[index]], (object)subModules.RP_Detritus[subModules.IRPEM[index]]);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    streamWriter?.Dispose();
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// Builds the file banner. Every line here except the run title starts with C, so card
        /// readers skip them as comments. The model and fileFormat arguments only feed the version
        /// and title text.
        /// </summary>
        public static void CardHeader_C0(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("");
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    FILE RPEM.INP - EFDC+ ROOTED PLANT AND EPIPHYTE MODEL\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C ****************************************************************************\r\n");
            stringBuilder.Append("C0\r\n");
            stringBuilder.Append("C   Generated by EFDC+ Explorer:  " + model.JsonInputData.VersionId.EemsVersion);
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C0  Character Identifier For This Input File  (A80)\r\n");
            // The run title is the only header line that does not begin with C. It is indented by
            // four spaces, and on reading ReadFromFile only checks it for a card token.
            stringBuilder.Append("    " + model.RunTitle + "\r\n");
            header = stringBuilder.ToString();
        }

        /// <summary>
        /// Text only. The column row at the end lists the eleven C1 values in the order WriteToFile
        /// writes them and ReadCard_C01 parses them.
        /// </summary>
        public static void CardHeader_C1(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C1 Options And Initial Conditions\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    INITRPEM = 0 constant initial conditions for cold start\r\n");
            stringBuilder.Append("C               1 spatially varying initial conditions for cold start from wqrpemsic.inp\r\n");
            stringBuilder.Append("C               2 hot start initial conditions from wqrpemrst.inp\r\n");
            stringBuilder.Append("C    IRPEMWC  = 0 link RPEM nutrient processes to the water column nutrients\r\n");
            stringBuilder.Append("C               1 bypass the RPEM-water column nutrient linkage\r\n");
            stringBuilder.Append("C    IRPEMSD  = 0 link RPEM nutrient processes to the sediment diagenesis nutrients (Only for IWQBEN=1)\r\n");
            stringBuilder.Append("C               1 bypass the RPEM-sediment diagenesis nutrient linkage\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    HRPEMIC  = depth below which rooted plants cannot grow      (initrpem = 0)\r\n");
            stringBuilder.Append("C    RPSO     = initial shoot carbom biomass (gm carbon/m^2)    (initrpem = 0)\r\n");
            stringBuilder.Append("C    RPRO     = initial root carbom biomass (gm carbon/m^2)     (initrpem = 0)\r\n");
            stringBuilder.Append("C    RPEO     = initial epiphyte carbom biomass (gm carbon/m^2) (initrpem = 0)\r\n");
            stringBuilder.Append("C    RPDO     = initial detritus carbom biomass (gm carbon/m^2) (initrpem = 0)\r\n");
            stringBuilder.Append("C SMNH4 = Constant bed porewater ammonia concentration (g/m^3)     (Only used if Sediment Diagenesis not simulated)\r\n");
            stringBuilder.Append("C SMNO3 = Constant bed porewater nitrate concentration (g/m^3)     (Only used if Sediment Diagenesis not simulated)\r\n");
            stringBuilder.Append("C SMPO4 = Constant bed porewater phosphate concentration (g/m^3)   (Only used if Sediment Diagenesis not simulated)\r\n");
            stringBuilder.Append("C\r\n");
            // This column row also contains the C1 token, but ReadCard_C01 is triggered by the
            // title line above it and skips this row as a comment.
            stringBuilder.Append("C1 INITRPEM IRPEMWC IRPEMSD HRPEMIC    RPSO    RPRO    RPEO    RPDO   SMNH4   SMNO3   SMPO4\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C2(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C2 Stoichiometric Ratios\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    RPSOC = plant shoot oxygen to carbon ratio (g O2 per g C)\r\n");
            stringBuilder.Append("C    RPEOC = epiphyte oxygen to carbon ratio (g O2 per g C)\r\n");
            stringBuilder.Append("C    RPSNC = plant shoot nitrogen to carbon ratio (g P per g C)\r\n");
            stringBuilder.Append("C    RPRNC = plant root nitrogen to carbon ratio (g P per g C)\r\n");
            stringBuilder.Append("C    RPENC = epiphyte nitrogen to carbon ratio (g P per g C)\r\n");
            stringBuilder.Append("C    RPSPC = plant shoot phosphorus to carbon ratio (g P per g C)\r\n");
            stringBuilder.Append("C    RPRPC = plant root phosphorus to carbon ratio (g P per g C)\r\n");
            stringBuilder.Append("C    RPEPC = epiphyte phosphorus to carbon ratio (g P per g C)\r\n");
            // The sample-value line starts with C, so it is documentation only and is never taken
            // as the C2 data line.
            stringBuilder.Append("C    2.67   2.67   0.167  0.167  0.167  0.007  0.007  0.007\r\n");
            stringBuilder.Append("C2    RPSOC   RPEOC   RPSNC   RPRNC   RPENC   RPSPC   RPRPC   RPEPC\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C3(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C3 Plant Shoot Growth Respiration And Loss Parameters\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    PMRPS    = maximum growth rate under optimal conditions for plant shoots (day-1)\r\n");
            stringBuilder.Append("C    FPRPR    = fraction of production directly transferred to roots (0< FPGR <1)\r\n");
            stringBuilder.Append("C    RMRPS    = maximum respiration rate for shoots (day-1)\r\n");
            stringBuilder.Append("C    rLRPS    = non-respiration loss rate for plant shoots (day-1)\r\n");
            stringBuilder.Append("C    FRPSD    = fraction of non-respiration shoot loss to detritus (0< FRPSD <1)\r\n");
            stringBuilder.Append("C    rKHNPRPS = nitrogen preference half-saturation for plant shoots (mg N/L)\r\n");
            stringBuilder.Append("C    rKSH     = self-shading of shoots, m^2/g\r\n");
            stringBuilder.Append("C    rKHI     = half-saturation constant for irradiance, Langley/day\r\n");
            stringBuilder.Append("C    \r\n");
            // Sample values, kept as a comment line so the reader skips them.
            stringBuilder.Append("C     0.1    0.5    0.02   0.01  0.9    0.01       0.0143\r\n");
            stringBuilder.Append("C3    PMRPS   FPRPR   RMRPS   rLRPS   FRPSD rKHNPRPS   rKSH    rKHI\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C4(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("");
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C4 Plant Root Respiration And Loss Parameters And Detritus Loss Parameter\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    RMRPR = maximum respiration rate for plant roots (day-1)\r\n");
            stringBuilder.Append("C    rLRPR = non-respiration loss rate for plant roots (day-1)\r\n");
            stringBuilder.Append("C    rLRPD = loss rate for plant detritus at bottom of water column (day-1)\r\n");
            // Another sample line prefixed with C; ReadCard_C04 passes over it like the rest of
            // the header.
            stringBuilder.Append("C     0.05    0.01   0.01\r\n");
            stringBuilder.Append("C4    RMRPR   rLRPR   rLRPD\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C5(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C5 Root To Shoot Carbon Transport Options And Parameters\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    iJRPRS  = 0, constant transport rate\r\n");
            stringBuilder.Append("C              1, track observed ratio\r\n");
            stringBuilder.Append("C              2, light dependent\r\n");
            stringBuilder.Append("C    rJRPRSC = constant carbon transport positive from roots to shoots (g C m-2 day-1)\r\n");
            stringBuilder.Append("C    rKRPORS = root to shoot transfer rate to follow observed ratio (day-1)\r\n");
            stringBuilder.Append("C    ROSR    = observed ratio of shoot carbon to root carbon (dimensionless)\r\n");
            stringBuilder.Append("C    rKRPRS  = root to shoot transfer rate for light dependence (day-1)\r\n");
            stringBuilder.Append("C    rISSS   = half-saturation solar ratio at shoot surface (Langley/day)\r\n");
            stringBuilder.Append("C\r\n");
            // C5 has no sample line. The column row is the last header line before the data
            // WriteToFile appends.
            stringBuilder.Append("C5   iJRPRS rJRPRSC rKRPORS    ROSR  rKRPRS   rISSS\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C6(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C6 Epiphyte Growth Respiration And Loss Parameters\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    IRPEME   = 0 bypass epiphytes\r\n");
            stringBuilder.Append("C               1 simulate epiphytes growing on rooted plants\r\n");
            stringBuilder.Append("C    PMRPE    = maximum growth rate under optimal conditions for epiphytes (day-1)\r\n");
            stringBuilder.Append("C    RMRPE    = maximum respiration rate for epiphytes (day-1)\r\n");
            stringBuilder.Append("C    rLRPE    = non-respiration loss rate for epiphytes (day-1)\r\n");
            stringBuilder.Append("C    rKHNPRPE = nitrogen preference half-saturation for epiphytes (mg N/L)\r\n");
            stringBuilder.Append("C\r\n");
            // The column row lists IRPEME first because it is the one integer on the C6 data line.
            stringBuilder.Append("C6   IRPEME   PMRPE   RMRPE   rLRPE rKHNPRPE\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C7(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C7 Nutrient Limitation Effects On Shoot And Epiphyte Growth\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    rKHNRPS = half-saturation constant for nitrogen uptake from water (g N m-3)\r\n");
            stringBuilder.Append("C    rKHNRPR = half-saturation constant for nitrogen uptake from bed (g N m-3)\r\n");
            stringBuilder.Append("C    rKHNRPE = half-saturation for epiphyte nitrogen uptake (g N m-3)\r\n");
            stringBuilder.Append("C    rKHPRPS = half-saturation constant for phosphorus uptake from water(g P m-3)\r\n");
            stringBuilder.Append("C    rKHPRPR = half-saturation constant for phosphorus uptake from bed (g P m-3)\r\n");
            stringBuilder.Append("C    rKHPRPE = half-saturation for epiphyte phosphorus uptake (g P m-3)\r\n");
            stringBuilder.Append("C    0.1       0.1     0.01     0.03      0.03    0.01\r\n");
            stringBuilder.Append("C7  rKHNRPS rKHNRPR rKHNRPE rKHPRPS rKHPRPR rKHPRPE\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C8(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C8 Temperature Effects On Shoot And Epiphyte Growth\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    TP1RPS = lower optimal temperature range for shoot production (°C)\r\n");
            stringBuilder.Append("C    TP2RPS = upper optimal temperature range for shoot production  (°C)\r\n");
            stringBuilder.Append("C    rKTP1RPS = effect of temperature below TM1RPS on shoot production (°C-2)\r\n");
            stringBuilder.Append("C    rKTP2RPS = effect of temperature above TM2RPS on shoot production (°C-2)\r\n");
            stringBuilder.Append("C    TP1RPE = lower optimal temperature range for epiphyte production (°C)\r\n");
            stringBuilder.Append("C    TP2RPE = upper optimal temperature range for epiphyte production (°C)\r\n");
            stringBuilder.Append("C    rKTP1RPE = effect of temperature below TM1RPS on epiphyte production (°C-2)\r\n");
            stringBuilder.Append("C    rKTP2RPE = effect of temperature above TM2RPS on epiphyte production (°C-2).\r\n");
            stringBuilder.Append("C \r\n");
            // Column order here matches ReadCard_C08: shoot pair and coefficients first, epiphyte
            // second.
            stringBuilder.Append("C8   TP1RPS  TP2RPS rKTP1RPS rKTP2RPS TP1RPE TP2RPE rKTP1RPE rKTP2RPE\r\n");
            header = stringBuilder.ToString().Replace("Â", "");
        }

        public static void CardHeader_C9(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C9 Shoot And Epiphyte Light Limitation And Extinction Parameters\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    HRPS    = average height of shoots above bed (m)   (Not Used)\r\n");
            stringBuilder.Append("C    HOPT    = optimum water column depth for rooted plant growth (m)   (Not Used)\r\n");
            stringBuilder.Append("C    rKeRPE  = light extinction coefficient for epiphyte chlorophyll (m-1 per mg Chl m-2)\r\n");
            stringBuilder.Append("C    CChlRPE = carbon-to-chlorophyll ratio for epiphytes (g C per mg Chl).\r\n");
            stringBuilder.Append("C    rISSOM  = maximum value for optimum SSW for rooted plant growth (Langley/day).\r\n");
            stringBuilder.Append("C    rISSOEM = maximum value for optimum SSW for epiphyte growth (Langley/day).\r\n");
            stringBuilder.Append("C    0.30  0.5   0.02    0.05     100.0   100.0\r\n");
            stringBuilder.Append("C9     HRPS    HOPT  rKeRPE CChlRPE  rISSOM rISSOEM\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C10(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C10 Salinity Toxicity Parameters For Fresh Water Plants And Epiphytes (Not Used)\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    iSTOXRPE = 0 for no toxicity effects  \r\n");
            stringBuilder.Append("C               1 for toxicity effects   (Not Used)\r\n");
            stringBuilder.Append("C    STOXS    = Not Used\r\n");
            stringBuilder.Append("C    STOXE    = Not Used\r\n");
            stringBuilder.Append("C  \r\n");
            // The three columns match the integer flag and two floats read by ReadCard_C10.
            stringBuilder.Append("C10 iSTOXRPE  STOXS   STOXE\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C11(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C11 Temperature Effects On Shoot And Root Respiration\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    TR1RPS   = lower optimal temperature range for shoot respiration (°C)\r\n");
            stringBuilder.Append("C    TR2RPS   = upper optimal temperature range for shoot respiration (°C)\r\n");
            stringBuilder.Append("C    rKTR1RPS = effect of temperature below TM1RPS on shoot respiration (°C-2)\r\n");
            stringBuilder.Append("C    rKTR2RPS = effect of temperature above TM2RPS on shoot respiration (°C-2).\r\n");
            stringBuilder.Append("C    TR1RPR   = lower optimal temperature range for root respiration (°C)\r\n");
            stringBuilder.Append("C    TR2RPR   = upper optimal temperature range for root respiration (°C)\r\n");
            stringBuilder.Append("C    rKTR1RPR = effect of temperature below TM1RPS on root respiration (°C-2)\r\n");
            stringBuilder.Append("C    rKTR2RPR = effect of temperature above TM2RPS on root respiration (°C-2).\r\n");
            stringBuilder.Append("C    20.0    30.0    0.001      0.001      20.0    30.0    0.001      0.001\r\n");
            // The sample line above mirrors the eight C11 columns in order, shoot values first and
            // root values second.
            stringBuilder.Append("C11  TR1RPS  TR2RPS rKTR1RPS rKTR2RPS TR1RPR TR2RPR rKTR1RPR rKTR2RPR\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C12(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C12 Temperature Effects On Epiphyte Respiration\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    TR1RPE   = lower optimal temperature range for epiphyte respiration (°C)\r\n");
            stringBuilder.Append("C    TR2RPE   = upper optimal temperature range for epiphyte respiration (°C)\r\n");
            stringBuilder.Append("C    rKTR1RPE = effect of temperature below TM1RPS on epiphyte respiration (°C-2)\r\n");
            stringBuilder.Append("C    rKTR2RPE = effect of temperature above TM2RPS on epiphyte respiration (°C-2).\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C12  TR1RPE  TR2RPE rKTR1RPE rKTR2RPE\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C13(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C13 Effects Of Shoot Respiration And Loss On Organic Carbon\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    FCRrps  = fraction of respired carbon produced as refractory particulate organic carbon\r\n");
            stringBuilder.Append("C    FCLrps  = fraction of respired carbon produced as labile particulate organic carbon\r\n");
            stringBuilder.Append("C    FCDrps  = fraction of respired carbon produced as dissolved organic carbon\r\n");
            stringBuilder.Append("C    FCRLrps = fraction of non-respired carbon produced as refractory particulate organic carbon\r\n");
            stringBuilder.Append("C    FCLLrps = fraction of non-respired carbon produced as labile particulate organic carbon\r\n");
            stringBuilder.Append("C    FCDLrps = fraction of non-respired carbon produced as dissolved organic carbon\r\n");
            stringBuilder.Append("C\r\n");
            // Two groups of three columns follow: respired carbon, then non-respired carbon, as
            // the C13 reader and QA_Check expect.
            stringBuilder.Append("C13  FCRrps  FCLrps  FCDrps  FCRLrps  FCLLrps  FCDLrps\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C14(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C14 Effects Of Root Respiration And Loss On Organic Carbon\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    FCRrpr  = fraction of respired carbon produced as refractory particulate organic carbon\r\n");
            stringBuilder.Append("C    FCLrpr  = fraction of respired carbon produced as labile particulate organic carbon\r\n");
            stringBuilder.Append("C    FCDrpr  = fraction of respired carbon produced as dissolved organic carbon\r\n");
            stringBuilder.Append("C    FCRLrpr = fraction of non-respired carbon produced as refractory particulate organic carbon\r\n");
            stringBuilder.Append("C    FCLLrpr = fraction of non-respired carbon produced as labile particulate organic carbon\r\n");
            stringBuilder.Append("C    FCDLrpr = fraction of non-respired carbon produced as dissolved organic carbon\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C14  FCRrpr  FCLrpr  FCDrpr FCRLrpr FCLLrpr FCDLrpr\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C15(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C15 Effects Of Epiphyte Respiration And Loss On Organic Carbon\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    FCRrpe  = fraction of respired carbon produced as refractory particulate organic carbon\r\n");
            stringBuilder.Append("C    FCLrpe  = fraction of respired carbon produced as labile particulate organic carbon\r\n");
            stringBuilder.Append("C    FCDrpe  = fraction of respired carbon produced as dissolved organic carbon\r\n");
            stringBuilder.Append("C    FCRLrpe = fraction of non-respired carbon produced as refractory particulate organic carbon\r\n");
            stringBuilder.Append("C    FCLLrpe = fraction of non-respired carbon produced as labile particulate organic carbon\r\n");
            stringBuilder.Append("C    FCDLrpe = fraction of non-respired carbon produced as dissolved organic carbon\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C15  FCRrpe  FCLrpe  FCDrpe FCRLrpe FCLLrpe FCDLrpe\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C16(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C16 Effects Of Detritus Loss On Organic Carbon\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    FCRLrpd = fraction of detritus carbon produced as refractory particulate organic carbon\r\n");
            stringBuilder.Append("C    FCLLrpd = fraction of detritus carbon produced as labile particulate organic carbon\r\n");
            stringBuilder.Append("C    FCDLrpd = fraction of detritus carbon produced as dissolved organic carbon\r\n");
            stringBuilder.Append("C\r\n");
            // Detritus cards list only loss fractions, which is why C16 has three columns.
            stringBuilder.Append("C16 FCRLrpd FCLLrpd FCDLrpd\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C17(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C17 effects of shoot respiration and loss on organic and inorganic phosphorus\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    FPRrps  = fraction of respired phosphorus produced as refractory particulate organic phosphorus\r\n");
            stringBuilder.Append("C    FPLrps  = fraction of respired phosphorus produced as labile particulate organic phosphorus\r\n");
            stringBuilder.Append("C    FPDrps  = fraction of respired phosphorus produced as dissolved organic phosphorus\r\n");
            stringBuilder.Append("C    FPIrps  = fraction of respired phosphorus produced as total phosphate\r\n");
            stringBuilder.Append("C    FPRLrps = fraction of non-respired phosphorus produced as refractory particulate organic phosphorus\r\n");
            stringBuilder.Append("C    FPLLrps = fraction of non-respired phosphorus produced as labile particulate organic phosphorus\r\n");
            stringBuilder.Append("C    FPDLrps = fraction of non-respired phosphorus produced as dissolved organic phosphorus\r\n");
            stringBuilder.Append("C    FPILrps = fraction of non-respired phosphorus produced as total phosphate\r\n");
            stringBuilder.Append("C\r\n");
            // Eight columns, four per group, with the inorganic share closing each group.
            stringBuilder.Append("C17  FPRrps  FPLrps  FPDrps  FPIrps FPRLrps FPLLrps FPDLrps FPILrps\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C18(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C18 Effects Of Root Respiration And Loss On Organic And Inorganic Phosphorus\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    FPRrpr  = fraction of respired phosphorus produced as refractory particulate organic phosphorus\r\n");
            stringBuilder.Append("C    FPLrpr  = fraction of respired phosphorus produced as labile particulate organic phosphorus\r\n");
            stringBuilder.Append("C    FPDrpr  = fraction of respired phosphorus produced as dissolved organic phosphorus\r\n");
            stringBuilder.Append("C    FPIrps  = fraction of respired phosphorus produced as total phosphate\r\n");
            stringBuilder.Append("C    FPRLrpr = fraction of non-respired phosphorus produced as refractory particulate organic phosphorus\r\n");
            stringBuilder.Append("C    FPLLrpr = fraction of non-respired phosphorus produced as labile particulate organic phosphorus\r\n");
            stringBuilder.Append("C    FPDLrpr = fraction of non-respired phosphorus produced as dissolved organic phosphorus\r\n");
            stringBuilder.Append("C    FPILrpr = fraction of non-respired phosphorus produced as total phosphate\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C18  FPRrpr  FPLrpr  FPDrpr  FPIrpr FPRLrpr FPLLrpr FPDLrpr FPILrpr\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C19(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C19 Effects Of Epiphyte Respiration And Loss On Organic And Inorganic Phosphorus\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    FPRrpe  = fraction of respired phosphorus produced as refractory particulate organic phosphorus\r\n");
            stringBuilder.Append("C    FPLrpe  = fraction of respired phosphorus produced as labile particulate organic phosphorus\r\n");
            stringBuilder.Append("C    FPDrpe  = fraction of respired phosphorus produced as dissolved organic phosphorus\r\n");
            stringBuilder.Append("C    FPIrpe  = fraction of respired phosphorus produced as total phosphate\r\n");
            stringBuilder.Append("C    FPRLrpe = fraction of non-respired phosphorus produced as refractory particulate organic phosphorus\r\n");
            stringBuilder.Append("C    FPLLrpe = fraction of non-respired phosphorus produced as labile particulate organic phosphorus\r\n");
            stringBuilder.Append("C    FPDLrpe = fraction of non-respired phosphorus produced as dissolved organic phosphorus\r\n");
            stringBuilder.Append("C    FPILrpe = fraction of non-respired phosphorus produced as total phosphate\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C19  FPRrpe  FPLrpe  FPDrpe  FPIrpe FPRLrpe FPLLrpe FPDLrpe FPILrpe\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C20(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C20 Effects Of Detritus Loss On Organic And Inorganic Phosphorus\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    FPRLrpd = fraction of detritus phosphorus produced as refractory particulate organic phosphorus\r\n");
            stringBuilder.Append("C    FPLLrpd = fraction of detritus phosphorus produced as labile particulate organic phosphorus\r\n");
            stringBuilder.Append("C    FPDLrpd = fraction of detritus phosphorus produced as dissolved organic phosphorus\r\n");
            stringBuilder.Append("C    FPILrpd = fraction of detritus phosphorus produced as total phosphate\r\n");
            stringBuilder.Append("C\r\n");
            // Four detritus phosphorus columns, read by ReadCard_C20 from a line of at least four
            // tokens.
            stringBuilder.Append("C20 FPRLrpd FPLLrpd FPDLrpd FPILrpd\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C21(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C21 Effects Of Shoot Respiration And Loss On Organic And Inorganic Nitrogen\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    FNRrps  = fraction of respired nitrogen produced as refractory particulate organic nitrogen\r\n");
            stringBuilder.Append("C    FNLrps  = fraction of respired nitrogen produced as labile particulate organic nitrogen\r\n");
            stringBuilder.Append("C    FNDrps  = fraction of respired nitrogen produced as dissolved organic nitrogen\r\n");
            stringBuilder.Append("C    FNIrps  = fraction of respired nitrogen produced as as ammonia\r\n");
            stringBuilder.Append("C    FNRLrps = fraction of non-respired nitrogen produced as refractory particulate organic nitrogen\r\n");
            stringBuilder.Append("C    FNLLrps = fraction of non-respired nitrogen produced as labile particulate organic nitrogen\r\n");
            stringBuilder.Append("C    FNDLrps = fraction of non-respired nitrogen produced as dissolved organic nitrogen\r\n");
            stringBuilder.Append("C    FNILrps = fraction of non-respired nitrogen nitrogen produced as ammonia\r\n");
            stringBuilder.Append("C                            0.10\r\n");
            // Eight nitrogen columns, four per group, with the ammonia share last in each.
            stringBuilder.Append("C21  FNRrps  FNLrps  FNDrps  FNIrps FNRLrps FNLLrps FNDLrps FNILrps\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C22(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C22 Effects Of Root Respiration And Loss On Organic And Inorganic Nitrogen\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    FNRrpr  = fraction of respired nitrogen produced as refractory particulate organic nitrogen\r\n");
            stringBuilder.Append("C    FNLrpr  = fraction of respired nitrogen produced as labile particulate organic nitrogen\r\n");
            stringBuilder.Append("C    FNDrpr  = fraction of respired nitrogen produced as dissolved organic nitrogen\r\n");
            stringBuilder.Append("C    FNIrpr  = fraction of respired nitrogen produced as as ammonia\r\n");
            stringBuilder.Append("C    FNRLrpr = fraction of non-respired nitrogen produced as refractory particulate organic nitrogen\r\n");
            stringBuilder.Append("C    FNLLrpr = fraction of non-respired nitrogen produced as labile particulate organic nitrogen\r\n");
            stringBuilder.Append("C    FNDLrpr = fraction of non-respired nitrogen produced as dissolved organic nitrogen\r\n");
            stringBuilder.Append("C    FNILrpr = fraction of non-respired nitrogen nitrogen produced as ammonia\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C22  FNRrpr  FNLrpr  FNDrpr  FNIrpr FNRLrpr FNLLrpr FNDLrpr FNILrpr\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C23(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C23 Effects Of Epiphyte Respiration And Loss On Organic And Inorganic Nitrogen\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    FNRrpe  = fraction of respired nitrogen produced as refractory particulate organic nitrogen\r\n");
            stringBuilder.Append("C    FNLrpe  = fraction of respired nitrogen produced as labile particulate organic nitrogen\r\n");
            stringBuilder.Append("C    FNDrpe  = fraction of respired nitrogen produced as dissolved organic nitrogen\r\n");
            stringBuilder.Append("C    FNIrpe  = fraction of respired nitrogen produced as as ammonia\r\n");
            stringBuilder.Append("C    FNRLrpe = fraction of non-respired nitrogen produced as refractory particulate organic nitrogen\r\n");
            stringBuilder.Append("C    FNLLrpe = fraction of non-respired nitrogen produced as labile particulate organic nitrogen\r\n");
            stringBuilder.Append("C    FNDLrpe = fraction of non-respired nitrogen produced as dissolved organic nitrogen\r\n");
            stringBuilder.Append("C    FNILrpe = fraction of non-respired nitrogen nitrogen produced as ammonia\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C23  FNRrpe  FNLrpe  FNDrpe  FNIrpe FNRLrpe FNLLrpe FNDLrpe FNILrpe\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C24(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C24 Effects Of Detritus Loss On Organic And Inorganic Nitrogen\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    FNRLrpd = fraction of detritus nitrogen produced as refractory particulate organic nitrogen\r\n");
            stringBuilder.Append("C    FNLLrpd = fraction of detritus nitrogen produced as labile particulate organic nitrogen\r\n");
            stringBuilder.Append("C    FNDLrpd = fraction of detritus nitrogen produced as dissolved organic nitrogen\r\n");
            stringBuilder.Append("C    FNILrpd = fraction of detritus nitrogen produced as ammonia\r\n");
            stringBuilder.Append("C\r\n");
            // Four detritus nitrogen columns, matching the C24 reader.
            stringBuilder.Append("C24 FNRLrpd FNLLrpd FNDLrpd FNILrpd\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C25(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C25 Transfer Of Root Generated Refractory Particulate Organic Matter To Sediment Diagensis Model\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C    FRPRRPG1 = fraction of root generated refractory POM routed to G-class 1\r\n");
            stringBuilder.Append("C    FRPRRPG2 = fraction of root generated refractory POM routed to G-class 2\r\n");
            stringBuilder.Append("C    FRPRRPG3 = fraction of root generated refractory POM routed to G-class 3\r\n");
            stringBuilder.Append("C\r\n");
            // The three shares listed here are summed by QA_Check and should total 1.
            stringBuilder.Append("C25 FRPRRPG1 FRPRRPG2 FRPRRPG3\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C26(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C26 Output Options\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C   ISRPEMSPAC = 1 to activate spatial output\r\n");
            stringBuilder.Append("C   ISRPEMSPFR = frequency of spatial output in number of hydrodynamic model time steps\r\n");
            stringBuilder.Append("C   ISRPEMTIME = 1 to activate time series output\r\n");
            stringBuilder.Append("C   ISRPEMTIFR = frequency of time series output in number of hydrodynamic model time steps\r\n");
            stringBuilder.Append("C   ISRPEMTILC = number of locations for time series output\r\n");
            stringBuilder.Append("C   NRPEMEE    = Number of EE Water Column writes per RPEM write\r\n");
            stringBuilder.Append("C\r\n");
            // The fifth column, ISRPEMTILC, decides how many C27 rows follow this card's data
            // line.
            stringBuilder.Append("C26  ISRPEMSPAC  ISRPEMSPFR  ISRPEMTIME  ISRPEMTIFR  ISRPEMTILC     NRPEMEE\r\n");
            header = stringBuilder.ToString();
        }

        public static void CardHeader_C27(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("C *****************************************************************************\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C27 Time Series Output Locations\r\n");
            stringBuilder.Append("C\r\n");
            stringBuilder.Append("C   IRPEMTS = I cell index for time series output\r\n");
            stringBuilder.Append("C   JRPEMTS = J cell index for time series output\r\n");
            stringBuilder.Append("C\r\n");
            // The data written after this header is one "I J" pair per line, ISRPEMTILC lines in
            // all.
            stringBuilder.Append("C27 IRPEMTS JRPEMTS\r\n");
            header = stringBuilder.ToString();
        }

        /// <summary>
        /// Writes wqrpem.inp in strPath by walking WaterQualityCards. Each card's header function
        /// supplies the comment block, then the matching name branch writes the data line.
        /// fileFormat is not used, since every header is built with EEMS10. Errors go to
        /// ShowReadWriteFileError with the directory path.
        /// </summary>
        public static void WriteToFile(Model model, string strPath, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            WaterQualityModule wqModule = model.WQModule;
            RPEMModule subModules = wqModule.SubModules.RPEM;
            List<InputCard> waterQualityCards = InputWQRPEM.WaterQualityCards();
            try
            {
                // The file name is fixed; only strPath varies between calls.
                StreamWriter streamWriter = new StreamWriter(Path.Combine(strPath, "wqrpem.inp".ToLower()));
                try
                {
                    foreach (InputCard inputCard in waterQualityCards)
                    {
                        string name = inputCard.Name;
                        string header = "";
                        // The ?. operator leaves header empty when a card has no function, and
                        // then only the data line would be written for it.
                        inputCard.Function?.Invoke(model, out header, Constants.Enums.InputFormat.EEMS10);
                        streamWriter.Write(header);
                        // The format items mirror the reader: D for integer flags and G for
                        // floats, right-aligned to widths that line up under the column row. G2
                        // keeps two significant digits, so an SMNH4 of 0.0456 is written as 0.046
                        // and read back as that value. G3 on the later C2 ratios writes 0.1667 as
                        // 0.167.
                        if (name == "C1")
                            streamWriter.WriteLine(" {0,10:D} {1,7:D} {2,7:D} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G2} {9,7:G2} {10,7:G2}", (object)subModules.INITRPEM, (object)subModules.IRPEMWC, (object)subModules.IRPEMSD, (object)subModules.HRPEMIC, (object)subModules.RPSO, (object)subModules.RPRO, (object)subModules.RPEO, (object)subModules.RPDO, (object)subModules.SMNH4, (object)subModules.SMNO3, (object)subModules.SMPO4);
                        else if (name == "C2")
                            streamWriter.WriteLine(" {0,10:G} {1,7:G} {2,7:G3} {3,7:G3} {4,7:G3} {5,7:G3} {6,7:G3} {7,7:G3}", (object)subModules.RPSOC, (object)subModules.RPEOC, (object)subModules.RPSNC, (object)subModules.RPRNC, (object)subModules.RPENC, (object)subModules.RPSPC, (object)subModules.RPRPC, (object)subModules.RPEPC);
                        else if (name == "C3")
                            streamWriter.WriteLine(" {0,10:G} {1,7:G} {2,7:G3} {3,7:G3} {4,7:G} {5,8:G} {6,6:G} {7,7:G}", (object)subModules.PMRPS, (object)subModules.FPRPR, (object)subModules.RMRPS, (object)subModules.rLRPS, (object)subModules.FRPSD, (object)subModules.rKHNPRPS, (object)subModules.rKSH, (object)subModules.rKHI);
                        else if (name == "C4")
                            streamWriter.WriteLine(" {0,10:G} {1,7:G} {2,7:G}", (object)subModules.RMRPR, (object)subModules.rLRPR, (object)subModules.rLRPD);
                        else if (name == "C5")
                            streamWriter.WriteLine(" {0,10:D} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G}", (object)subModules.iJRPRS, (object)subModules.rJRPRSC, (object)subModules.rKRPORS, (object)subModules.ROSR, (object)subModules.rKRPRS, (object)subModules.rISSS);
                        else if (name == "C6")
                            streamWriter.WriteLine(" {0,10:D} {1,7:G} {2,7:G3} {3,7:G} {4,8:G}", (object)subModules.IRPEME, (object)subModules.PMRPE, (object)subModules.RMRPE, (object)subModules.rLRPE, (object)subModules.rKHNPRPE);
                        else if (name == "C7")
                            streamWriter.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G}", (object)subModules.rKHNRPS, (object)subModules.rKHNRPR, (object)subModules.rKHNRPE, (object)subModules.rKHPRPS, (object)subModules.rKHPRPR, (object)subModules.rKHPRPE);
                        else if (name == "C8")
                            streamWriter.WriteLine(" {0,10:G} {1,7:G} {2,8:G} {3,8:G} {4,6:G} {5,6:G} {6,7:G3} {7,7:G3}", (object)subModules.TP1RPS, (object)subModules.TP2RPS, (object)subModules.rKTP1RPS, (object)subModules.rKTP2RPS, (object)subModules.TP1RPE, (object)subModules.TP2RPE, (object)subModules.rKTP1RPE, (object)subModules.rKTP2RPE);
                        else if (name == "C9")
                            streamWriter.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G}", (object)subModules.HRPS, (object)subModules.HOPT, (object)subModules.rKeRPE, (object)subModules.CChlRPE, (object)subModules.rISSOM, (object)subModules.rISSOEM);
                        else if (name == "C10")
                            streamWriter.WriteLine(" {0,11:D} {1,6:G} {2,7:G}", (object)subModules.iSTOXRPE, (object)subModules.STOXS, (object)subModules.STOXE);
                        else if (name == "C11")
                            streamWriter.WriteLine(" {0,10:G} {1,7:G} {2,8:G3} {3,8:G3} {4,6:G} {5,6:G} {6,8:G3} {7,8:G3}", (object)subModules.TR1RPS, (object)subModules.TR2RPS, (object)subModules.rKTR1RPS, (object)subModules.rKTR2RPS, (object)subModules.TR1RPR, (object)subModules.TR2RPR, (object)subModules.rKTR1RPR, (object)subModules.rKTR2RPR);
                        else if (name == "C12")
                            streamWriter.WriteLine(" {0,10:G} {1,7:G} {2,8:G} {3,8:G}", (object)subModules.TR1RPE, (object)subModules.TR2RPE, (object)subModules.rKTR1RPE, (object)subModules.rKTR2RPE);
                        else if (name == "C13")
                            streamWriter.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G}", (object)subModules.FCRrps, (object)subModules.FCLrps, (object)subModules.FCDrps, (object)subModules.FCRLrps, (object)subModules.FCLLrps, (object)subModules.FCDLrps);
                        else if (name == "C14")
                            streamWriter.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G}", (object)subModules.FCRrpr, (object)subModules.FCLrpr, (object)subModules.FCDrpr, (object)subModules.FCRLrpr, (object)subModules.FCLLrpr, (object)subModules.FCDLrpr);
                        else if (name == "C15")
                            streamWriter.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G}", (object)subModules.FCRrpe, (object)subModules.FCLrpe, (object)subModules.FCDrpe, (object)subModules.FCRLrpe, (object)subModules.FCLLrpe, (object)subModules.FCDLrpe);
                        else if (name == "C16")
                            streamWriter.WriteLine(" {0,10:G} {1,7:G} {2,7:G}", (object)subModules.FCRLrpd, (object)subModules.FCLLrpd, (object)subModules.FCDLrpd);
                        else if (name == "C17")
                            streamWriter.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G}", (object)subModules.FPRrps, (object)subModules.FPLrps, (object)subModules.FPDrps, (object)subModules.FPIrps, (object)subModules.FPRLrps, (object)subModules.FPLLrps, (object)subModules.FPDLrps, (object)subModules.FPILrps);
                        else if (name == "C18")
                            streamWriter.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G}", (object)subModules.FPRrpr, (object)subModules.FPLrpr, (object)subModules.FPDrpr, (object)subModules.FPIrpr, (object)subModules.FPRLrpr, (object)subModules.FPLLrpr, (object)subModules.FPDLrpr, (object)subModules.FPILrpr);
                        else if (name == "C19")
                            streamWriter.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G}", (object)subModules.FPRrpe, (object)subModules.FPLrpe, (object)subModules.FPDrpe, (object)subModules.FPIrpe, (object)subModules.FPRLrpe, (object)subModules.FPLLrpe, (object)subModules.FPDLrpe, (object)subModules.FPILrpe);
                        else if (name == "C20")
                            streamWriter.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G}", (object)subModules.FPRLrpd, (object)subModules.FPLLrpd, (object)subModules.FPDLrpd, (object)subModules.FPILrpd);
                        else if (name == "C21")
                            streamWriter.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G}", (object)subModules.FNRrps, (object)subModules.FNLrps, (object)subModules.FNDrps, (object)subModules.FNIrps, (object)subModules.FNRLrps, (object)subModules.FNLLrps, (object)subModules.FNDLrps, (object)subModules.FNILrps);
                        else if (name == "C22")
                            streamWriter.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G}", (object)subModules.FNRrpr, (object)subModules.FNLrpr, (object)subModules.FNDrpr, (object)subModules.FNIrpr, (object)subModules.FNRLrpr, (object)subModules.FNLLrpr, (object)subModules.FNDLrpr, (object)subModules.FNILrpr);
                        else if (name == "C23")
                            streamWriter.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G}", (object)subModules.FNRrpe, (object)subModules.FNLrpe, (object)subModules.FNDrpe, (object)subModules.FNIrpe, (object)subModules.FNRLrpe, (object)subModules.FNLLrpe, (object)subModules.FNDLrpe, (object)subModules.FNILrpe);
                        else if (name == "C24")
                            streamWriter.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G}", (object)subModules.FNRLrpd, (object)subModules.FNLLrpd, (object)subModules.FNDLrpd, (object)subModules.FNILrpd);
                        else if (name == "C25")
                            streamWriter.WriteLine(" {0,11:G} {1,7:G} {2,7:G}", (object)subModules.FRPRRPG1, (object)subModules.FRPRRPG2, (object)subModules.FRPRRPG3);
                        else if (name == "C26")
                            streamWriter.WriteLine(" {0,14:D} {1,11:D} {2,11:D} {3,11:D} {4,11:D} {5,11:D}", (object)subModules.ISRPEMSPAC, (object)subModules.ISRPEMSPFR, (object)subModules.ISRPEMTIME, (object)subModules.ISRPEMTIFR, (object)subModules.ISRPEMTILC, (object)subModules.NRPEMEE);
                        else if (name == "C27")
                        {
                            // One I J row is written per location up to ISRPEMTILC, so IRPEMTS and
                            // JRPEMTS must hold at least that many entries. A shorter array makes
                            // the write throw, and the outer catch reports it.
                            for (int index = 0; index < subModules.ISRPEMTILC; ++index)
                                streamWriter.WriteLine(" {0,10:D} {1,7:D}", (object)subModules.IRPEMTS[index], (object)subModules.JRPEMTS[index]);
                        }
                    }
                    // The closing rule starts with C, so the reader treats it as a comment.
                    streamWriter.WriteLine("C * ***************************************************************************");
                }
                finally
                {
                    streamWriter?.Dispose();
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(strPath, ex, true);
            }
        }

        /// <summary>
        /// Loads the same settings from a JSON file; a missing file returns without a message. Each
        /// section and key is optional, and a missing section leaves every field it covers as it
        /// was. Nested objects are turned back into text and parsed again before reading.
        /// </summary>
        public static void ReadFromFileJSON(Model model, string fileName)
        {
            if (!File.Exists(fileName))
                return;
            WaterQualityModule wqModule = model.WQModule;
            RPEMModule subModules = wqModule.SubModules.RPEM;
            string jsonText = File.ReadAllText(fileName);
            // JObject.Parse throws on text that is not a JSON object. Nothing in this method
            // catches it, so the exception reaches the caller with the sub-module partly updated
            // or untouched.
            JObject root = JObject.Parse(jsonText);
            root.ContainsKey("title");
            EVRALIX.Common.FileFormats.JSON.ToInt(root, "initial_condition_option", ref subModules.INITRPEM);
            EVRALIX.Common.FileFormats.JSON.ToInt(root, "water_column_nutrient_linkage", ref subModules.IRPEMWC);
            EVRALIX.Common.FileFormats.JSON.ToInt(root, "sediment_diagenesis_nutrient_linkage", ref subModules.IRPEMSD);
            if (root.ContainsKey("initial_carbon_biomass"))
            {
                // The value at this key is re-parsed as its own JObject. A value that is not an
                // object, for example a number, makes Parse throw.
                JObject initialBiomass = JObject.Parse(root["initial_carbon_biomass"].ToString());
                EVRALIX.Common.FileFormats.JSON.ToFlt(initialBiomass, "shoot", ref subModules.RPSO);
                EVRALIX.Common.FileFormats.JSON.ToFlt(initialBiomass, "root", ref subModules.RPRO);
                EVRALIX.Common.FileFormats.JSON.ToFlt(initialBiomass, "epiphyte", ref subModules.RPEO);
                EVRALIX.Common.FileFormats.JSON.ToFlt(initialBiomass, "detritus", ref subModules.RPDO);
            }
            if (root.ContainsKey("const_bed_porewater_concentration"))
            {
                JObject porewater = JObject.Parse(root["const_bed_porewater_concentration"].ToString());
                EVRALIX.Common.FileFormats.JSON.ToFlt(porewater, "ammonia", ref subModules.SMNH4);
                EVRALIX.Common.FileFormats.JSON.ToFlt(porewater, "nitrate", ref subModules.SMNO3);
                EVRALIX.Common.FileFormats.JSON.ToFlt(porewater, "phosphate", ref subModules.SMPO4);
            }
            if (root.ContainsKey("rooted_plant"))
            {
                // Everything under rooted_plant is read from this one object. Its sub-sections
                // mirror the order WriteToFileJSON writes them.
                JObject plant = JObject.Parse(root["rooted_plant"].ToString());
                EVRALIX.Common.FileFormats.JSON.ToFlt(plant, "average_shoot_height_above_bed", ref subModules.HRPS);
                if (plant.ContainsKey("stoichiometric_ratios"))
                {
                    JObject plantRatios = JObject.Parse(plant["stoichiometric_ratios"].ToString());
                    if (plantRatios.ContainsKey("root"))
                    {
                        JObject rootRatios = JObject.Parse(plantRatios["root"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(rootRatios, "nitrogen_to_carbon", ref subModules.RPRNC);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(rootRatios, "phosphorus_to_carbon", ref subModules.RPRPC);
                    }
                    if (plantRatios.ContainsKey("shoot"))
                    {
                        JObject shootRatios = JObject.Parse(plantRatios["shoot"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(shootRatios, "oxygen_to_carbon", ref subModules.RPSOC);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(shootRatios, "nitrogen_to_carbon", ref subModules.RPSNC);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(shootRatios, "phosphorus_to_carbon", ref subModules.RPSPC);
                    }
                }
                if (plant.ContainsKey("respiration"))
                {
                    JObject plantRespiration = JObject.Parse(plant["respiration"].ToString());
                    if (plantRespiration.ContainsKey("root"))
                    {
                        JObject rootRespiration = JObject.Parse(plantRespiration["root"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(rootRespiration, "max_respiration_rate", ref subModules.RMRPR);
                        // The four temperature fields are passed in the order lower limit, upper
                        // limit, then their two effect coefficients, matching the four temperature
                        // keys WriteToFileJSON writes under temperature_effects.
                        JSON.ReadTemperatureEffects(rootRespiration, ref subModules.TR1RPR, ref subModules.TR2RPR, ref subModules.rKTR1RPR, ref subModules.rKTR2RPR);
                    }
                    if (plantRespiration.ContainsKey("shoot"))
                    {
                        JObject shootRespiration = JObject.Parse(plantRespiration["shoot"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(shootRespiration, "max_respiration_rate", ref subModules.RMRPS);
                        JSON.ReadTemperatureEffects(shootRespiration, ref subModules.TR1RPS, ref subModules.TR2RPS, ref subModules.rKTR1RPS, ref subModules.rKTR2RPS);
                    }
                }
                if (plant.ContainsKey("excretion"))
                {
                    JObject plantExcretion = JObject.Parse(plant["excretion"].ToString());
                    if (plantExcretion.ContainsKey("root"))
                    {
                        JObject rootExcretion = JObject.Parse(plantExcretion["root"].ToString());
                        // The excretion object fills the respired fraction groups (FC, FP and FN
                        // without L). The L groups come from non_respiration_loss further down.
                        JSON.ReadCarbonFractions(rootExcretion, ref subModules.FCRrpr, ref subModules.FCLrpr, ref subModules.FCDrpr);
                        JSON.ReadPhosphorusFractions(rootExcretion, ref subModules.FPRrpr, ref subModules.FPLrpr, ref subModules.FPDrpr, ref subModules.FPIrpr);
                        JSON.ReadNitrogenFractions(rootExcretion, ref subModules.FNRrpr, ref subModules.FNLrpr, ref subModules.FNDrpr, ref subModules.FNIrpr);
                    }
                    if (plantExcretion.ContainsKey("shoot"))
                    {
                        JObject shootExcretion = JObject.Parse(plantExcretion["shoot"].ToString());
                        JSON.ReadCarbonFractions(shootExcretion, ref subModules.FCRrps, ref subModules.FCLrps, ref subModules.FCDrps);
                        JSON.ReadPhosphorusFractions(shootExcretion, ref subModules.FPRrps, ref subModules.FPLrps, ref subModules.FPDrps, ref subModules.FPIrps);
                        JSON.ReadNitrogenFractions(shootExcretion, ref subModules.FNRrps, ref subModules.FNLrps, ref subModules.FNDrps, ref subModules.FNIrps);
                    }
                }
                if (plant.ContainsKey("growth"))
                {
                    JObject plantGrowth = JObject.Parse(plant["growth"].ToString());
                    // max_rooted_depth fills HRPEMIC, the depth limit that ICOption 0 of
                    // ReadFromICFile compares against each cell's depth.
                    EVRALIX.Common.FileFormats.JSON.ToFlt(plantGrowth, "max_rooted_depth", ref subModules.HRPEMIC);
                    EVRALIX.Common.FileFormats.JSON.ToFlt(plantGrowth, "optimum_water_depth_for_growth", ref subModules.HOPT);
                    EVRALIX.Common.FileFormats.JSON.ToFlt(plantGrowth, "max_SSW_for_optimum_growth", ref subModules.rISSOM);
                    if (plantGrowth.ContainsKey("root_to_shoot_carbon_transport"))
                    {
                        JObject transport = JObject.Parse(plantGrowth["root_to_shoot_carbon_transport"].ToString());
                        // transport_option is read as an integer into iJRPRS, the same field C5
                        // fills from its first token.
                        EVRALIX.Common.FileFormats.JSON.ToInt(transport, "transport_option", ref subModules.iJRPRS);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(transport, "const_positive_carbon_transport", ref subModules.rJRPRSC);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(transport, "transfer_rate_ratio", ref subModules.rKRPORS);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(transport, "observed_ratio", ref subModules.ROSR);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(transport, "light_dependent_transfer_rate", ref subModules.rKRPRS);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(transport, "half_sat_solar_ratio_at_surface", ref subModules.rISSS);
                    }
                    if (plantGrowth.ContainsKey("root"))
                    {
                        JObject rootGrowth = JObject.Parse(plantGrowth["root"].ToString());
                        if (rootGrowth.ContainsKey("nutrient_limits"))
                        {
                            JObject rootLimits = JObject.Parse(rootGrowth["nutrient_limits"].ToString());
                            EVRALIX.Common.FileFormats.JSON.ToFlt(rootLimits, "half_sat_const_for_nitrogen_uptake_from_bed", ref subModules.rKHNRPR);
                            EVRALIX.Common.FileFormats.JSON.ToFlt(rootLimits, "half_sat_const_for_phosphorus_uptake_from_bed", ref subModules.rKHPRPR);
                        }
                    }
                    if (plantGrowth.ContainsKey("shoot"))
                    {
                        JObject shootGrowth = JObject.Parse(plantGrowth["shoot"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(shootGrowth, "max_growth_rate", ref subModules.PMRPS);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(shootGrowth, "fraction_of_production_transferred_to_roots", ref subModules.FPRPR);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(shootGrowth, "half_sat_nitrogen_preference", ref subModules.rKHNPRPS);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(shootGrowth, "self_shading", ref subModules.rKSH);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(shootGrowth, "half_sat_const_for_irradiance", ref subModules.rKHI);
                        if (shootGrowth.ContainsKey("nutrient_limits"))
                        {
                            JObject shootLimits = JObject.Parse(shootGrowth["nutrient_limits"].ToString());
                            EVRALIX.Common.FileFormats.JSON.ToFlt(shootLimits, "half_sat_const_for_nitrogen_uptake_from_water", ref subModules.rKHNRPS);
                            EVRALIX.Common.FileFormats.JSON.ToFlt(shootLimits, "half_sat_const_for_phosphorus_uptake_from_water", ref subModules.rKHPRPS);
                        }
                        // Shoot growth temperature limits fill the TP fields; respiration limits
                        // were read into the TR fields above.
                        JSON.ReadTemperatureEffects(shootGrowth, ref subModules.TP1RPS, ref subModules.TP2RPS, ref subModules.rKTP1RPS, ref subModules.rKTP2RPS);
                    }
                }
                if (plant.ContainsKey("non_respiration_loss"))
                {
                    JObject plantLoss = JObject.Parse(plant["non_respiration_loss"].ToString());
                    if (plantLoss.ContainsKey("root"))
                    {
                        JObject rootLoss = JObject.Parse(plantLoss["root"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(rootLoss, "loss_rate", ref subModules.rLRPR);
                        // The loss fractions use the same helpers as excretion, but target the L
                        // groups such as FCRLrpr.
                        JSON.ReadCarbonFractions(rootLoss, ref subModules.FCRLrpr, ref subModules.FCLLrpr, ref subModules.FCDLrpr);
                        JSON.ReadPhosphorusFractions(rootLoss, ref subModules.FPRLrpr, ref subModules.FPLLrpr, ref subModules.FPDLrpr, ref subModules.FPILrpr);
                        JSON.ReadNitrogenFractions(rootLoss, ref subModules.FNRLrpr, ref subModules.FNLLrpr, ref subModules.FNDLrpr, ref subModules.FNILrpr);
                    }
                    if (plantLoss.ContainsKey("shoot"))
                    {
                        JObject shootLoss = JObject.Parse(plantLoss["shoot"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(shootLoss, "loss_rate", ref subModules.rLRPS);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(shootLoss, "fraction_to_detritus", ref subModules.FRPSD);
                        JSON.ReadCarbonFractions(shootLoss, ref subModules.FCRLrps, ref subModules.FCLLrps, ref subModules.FCDLrps);
                        JSON.ReadPhosphorusFractions(shootLoss, ref subModules.FPRLrps, ref subModules.FPLLrps, ref subModules.FPDLrps, ref subModules.FPILrps);
                        JSON.ReadNitrogenFractions(shootLoss, ref subModules.FNRLrps, ref subModules.FNLLrps, ref subModules.FNDLrps, ref subModules.FNILrps);
                    }
                    if (plantLoss.ContainsKey("detritus"))
                    {
                        JObject detritusLoss = JObject.Parse(plantLoss["detritus"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(detritusLoss, "loss_rate_at_bottom", ref subModules.rLRPD);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(detritusLoss, "fraction_to_detritus", ref subModules.FRPSD);
                        JSON.ReadCarbonFractions(detritusLoss, ref subModules.FCRLrpd, ref subModules.FCLLrpd, ref subModules.FCDLrpd);
                        JSON.ReadPhosphorusFractions(detritusLoss, ref subModules.FPRLrpd, ref subModules.FPLLrpd, ref subModules.FPDLrpd, ref subModules.FPILrpd);
                        JSON.ReadNitrogenFractions(detritusLoss, ref subModules.FNRLrpd, ref subModules.FNLLrpd, ref subModules.FNDLrpd, ref subModules.FNILrpd);
                    }
                }
                if (plant.ContainsKey("transfer_of_root_generated_RPOM_to_sediment"))
                {
                    // Values are taken by position: index 0 to FRPRRPG1, 1 to FRPRRPG2, 2 to
                    // FRPRRPG3. A shorter array leaves the later ones unchanged, and extra entries
                    // are ignored.
                    JArray jarray = JArray.Parse(plant["transfer_of_root_generated_RPOM_to_sediment"].ToString());
                    if (jarray.Count > 0)
                        subModules.FRPRRPG1 = EVRALIX.Common.Parse.ParseFltSafe(jarray[0].ToString(), subModules.FRPRRPG1, "");
                    if (jarray.Count > 1)
                        subModules.FRPRRPG2 = EVRALIX.Common.Parse.ParseFltSafe(jarray[1].ToString(), subModules.FRPRRPG2, "");
                    if (jarray.Count > 2)
                        subModules.FRPRRPG3 = EVRALIX.Common.Parse.ParseFltSafe(jarray[2].ToString(), subModules.FRPRRPG3, "");
                }
            }
            if (root.ContainsKey("epiphyte"))
            {
                // The epiphyte section fills the rpe fields and the epiphyte values from C2, C6,
                // C7, C8, C9 and C12.
                JObject epiphyte = JObject.Parse(root["epiphyte"].ToString());
                if (epiphyte.ContainsKey("stoichiometric_ratios"))
                {
                    JObject epiphyteRatios = JObject.Parse(epiphyte["stoichiometric_ratios"].ToString());
                    EVRALIX.Common.FileFormats.JSON.ToFlt(epiphyteRatios, "oxygen_to_carbon", ref subModules.RPEOC);
                    EVRALIX.Common.FileFormats.JSON.ToFlt(epiphyteRatios, "nitrogen_to_carbon", ref subModules.RPENC);
                    EVRALIX.Common.FileFormats.JSON.ToFlt(epiphyteRatios, "phosphorus_to_carbon", ref subModules.RPEPC);
                    EVRALIX.Common.FileFormats.JSON.ToFlt(epiphyteRatios, "carbon_to_chlorophyll_ratio", ref subModules.CChlRPE);
                }
                if (epiphyte.ContainsKey("respiration"))
                {
                    JObject epiphyteRespiration = JObject.Parse(epiphyte["respiration"].ToString());
                    EVRALIX.Common.FileFormats.JSON.ToFlt(epiphyteRespiration, "max_respiration_rate", ref subModules.RMRPE);
                    JSON.ReadTemperatureEffects(epiphyteRespiration, ref subModules.TR1RPE, ref subModules.TR2RPE, ref subModules.rKTR1RPE, ref subModules.rKTR2RPE);
                }
                if (epiphyte.ContainsKey("excretion"))
                {
                    JObject epiphyteExcretion = JObject.Parse(epiphyte["excretion"].ToString());
                    JSON.ReadCarbonFractions(epiphyteExcretion, ref subModules.FCRrpe, ref subModules.FCLrpe, ref subModules.FCDrpe);
                    JSON.ReadPhosphorusFractions(epiphyteExcretion, ref subModules.FPRrpe, ref subModules.FPLrpe, ref subModules.FPDrpe, ref subModules.FPIrpe);
                    JSON.ReadNitrogenFractions(epiphyteExcretion, ref subModules.FNRrpe, ref subModules.FNLrpe, ref subModules.FNDrpe, ref subModules.FNIrpe);
                }
                if (epiphyte.ContainsKey("growth"))
                {
                    JObject epiphyteGrowth = JObject.Parse(epiphyte["growth"].ToString());
                    // growing_option fills IRPEME as an integer, like the first token of C6.
                    EVRALIX.Common.FileFormats.JSON.ToInt(epiphyteGrowth, "growing_option", ref subModules.IRPEME);
                    EVRALIX.Common.FileFormats.JSON.ToFlt(epiphyteGrowth, "max_growth_rate", ref subModules.PMRPE);
                    EVRALIX.Common.FileFormats.JSON.ToFlt(epiphyteGrowth, "half_sat_nitrogen_preference", ref subModules.rKHNPRPE);
                    EVRALIX.Common.FileFormats.JSON.ToFlt(epiphyteGrowth, "max_SSW_for_optimum_growth", ref subModules.rISSOEM);
                    EVRALIX.Common.FileFormats.JSON.ToFlt(epiphyteGrowth, "light_extinction_coef_for_chlorophyll", ref subModules.rKeRPE);
                    if (epiphyteGrowth.ContainsKey("nutrient_limits"))
                    {
                        JObject epiphyteLimits = JObject.Parse(epiphyteGrowth["nutrient_limits"].ToString());
                        EVRALIX.Common.FileFormats.JSON.ToFlt(epiphyteLimits, "half_sat_const_for_nitrogen_uptake", ref subModules.rKHNRPE);
                        EVRALIX.Common.FileFormats.JSON.ToFlt(epiphyteLimits, "half_sat_const_for_phosphorus_uptake", ref subModules.rKHPRPE);
                    }
                    // Epiphyte growth temperatures go to the TP…RPE fields, which QA_Check
                    // compares as a pair.
                    JSON.ReadTemperatureEffects(epiphyteGrowth, ref subModules.TP1RPE, ref subModules.TP2RPE, ref subModules.rKTP1RPE, ref subModules.rKTP2RPE);
                }
                if (epiphyte.ContainsKey("non_respiration_loss"))
                {
                    JObject epiphyteLoss = JObject.Parse(epiphyte["non_respiration_loss"].ToString());
                    EVRALIX.Common.FileFormats.JSON.ToFlt(epiphyteLoss, "loss_rate", ref subModules.rLRPE);
                    JSON.ReadCarbonFractions(epiphyteLoss, ref subModules.FCRLrpe, ref subModules.FCLLrpe, ref subModules.FCDLrpe);
                    JSON.ReadPhosphorusFractions(epiphyteLoss, ref subModules.FPRLrpe, ref subModules.FPLLrpe, ref subModules.FPDLrpe, ref subModules.FPILrpe);
                    JSON.ReadNitrogenFractions(epiphyteLoss, ref subModules.FNRLrpe, ref subModules.FNLLrpe, ref subModules.FNDLrpe, ref subModules.FNILrpe);
                }
                if (epiphyte.ContainsKey("transfer_of_root_generated_RPOM_to_sediment"))
                {
                    JArray jarray = JArray.Parse(epiphyte["transfer_of_root_generated_RPOM_to_sediment"].ToString());
                    if (jarray.Count > 0)
                        subModules.FRPRRPG1 = EVRALIX.Common.Parse.ParseFltSafe(jarray[0].ToString(), subModules.FRPRRPG1, "");
                    if (jarray.Count > 1)
                        subModules.FRPRRPG2 = EVRALIX.Common.Parse.ParseFltSafe(jarray[1].ToString(), subModules.FRPRRPG2, "");
                    if (jarray.Count > 2)
                        subModules.FRPRRPG3 = EVRALIX.Common.Parse.ParseFltSafe(jarray[2].ToString(), subModules.FRPRRPG3, "");
                }
            }
            // The salinity block fills the three C10 fields; STOXS and STOXE keep their own names
            // as keys.
            if (root.ContainsKey("salinity_toxicity"))
            {
                JObject salinityToxicity = JObject.Parse(root["salinity_toxicity"].ToString());
                EVRALIX.Common.FileFormats.JSON.ToInt(salinityToxicity, "salinity_effect_option", ref subModules.iSTOXRPE);
                EVRALIX.Common.FileFormats.JSON.ToFlt(salinityToxicity, "STOXS", ref subModules.STOXS);
                EVRALIX.Common.FileFormats.JSON.ToFlt(salinityToxicity, "STOXE", ref subModules.STOXE);
            }
            // output is the last section read; when it is absent, the method ends here.
            if (!root.ContainsKey("output"))
                return;
            JObject output = JObject.Parse(root["output"].ToString());
            EVRALIX.Common.FileFormats.JSON.ToInt(output, "number_of_EE_WC_writes", ref subModules.NRPEMEE);
            if (output.ContainsKey("spatial_output"))
            {
                JObject spatialOutput = JObject.Parse(output["spatial_output"].ToString());
                EVRALIX.Common.FileFormats.JSON.ToInt(spatialOutput, "output_option", ref subModules.ISRPEMSPAC);
                EVRALIX.Common.FileFormats.JSON.ToInt(spatialOutput, "output_frequency", ref subModules.ISRPEMSPFR);
            }
            if (!output.ContainsKey("time_series_output"))
                return;
            JObject timeSeriesOutput = JObject.Parse(output["time_series_output"].ToString());
            EVRALIX.Common.FileFormats.JSON.ToInt(timeSeriesOutput, "output_option", ref subModules.ISRPEMTIME);
            EVRALIX.Common.FileFormats.JSON.ToInt(timeSeriesOutput, "output_frequency", ref subModules.ISRPEMTIFR);
            // The location count is read before the arrays are sized, so a missing
            // number_of_locations leaves the earlier ISRPEMTILC in charge of the sizing below.
            EVRALIX.Common.FileFormats.JSON.ToInt(timeSeriesOutput, "number_of_locations", ref subModules.ISRPEMTILC);
            if (!timeSeriesOutput.ContainsKey("output_locations"))
                return;
            // The arrays are resized only when output_locations is present, to the location count
            // just read.
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref subModules.IRPEMTS, subModules.ISRPEMTILC);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref subModules.JRPEMTS, subModules.ISRPEMTILC);
            JArray locations = JArray.Parse(timeSeriesOutput["output_locations"].ToString());
            // The loop stops at whichever is smaller, the declared count or the number of listed
            // pairs. Example: a count of 3 with two pairs listed fills slots 0 and 1 only.
            for (int index = 0; index < subModules.ISRPEMTILC && index < locations.Count; ++index)
            {
                JArray location = JArray.Parse(locations[index].ToString());
                // A pair with fewer than two numbers is skipped and its slot left as it was. Each
                // ParseInt call is handed the slot's current value along with the token.
                if (location.Count > 1)
                {
                    subModules.IRPEMTS[index] = EVRALIX.Common.Parse.ParseInt(location[0].ToString(), subModules.IRPEMTS[index], "");
                    subModules.JRPEMTS[index] = EVRALIX.Common.Parse.ParseInt(location[1].ToString(), subModules.JRPEMTS[index], "");
                }
            }
        }

        /// <summary>
        /// Writes the settings as JSON by hand, one member per line, and numbers follow the current
        /// culture's formatting. The extension is forced to .jnp and the file name is lower-cased.
        /// Commas are placed by hand: every member except the last in an object ends with one, so
        /// adding or moving a key means fixing the comma on its neighbour.
        /// </summary>
        public static void WriteToFileJSON(Model model, string fileName)
        {
            WaterQualityModule wqModule = model.WQModule;
            RPEMModule subModules = wqModule.SubModules.RPEM;
            // The directory is taken from the argument unchanged.
            fileName = Path.ChangeExtension(Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).ToLower()), ".jnp");
            try
            {
                using (StreamWriter streamWriter = new StreamWriter(fileName))
                {
                    streamWriter.WriteLine("{");
                    // The title value is always written as an empty string.
                    streamWriter.WriteLine("\"title\": \"{0}\",", (object)"");
                    streamWriter.WriteLine("\"initial_condition_option\":{0},", (object)subModules.INITRPEM);
                    streamWriter.WriteLine("\"water_column_nutrient_linkage\":{0},", (object)subModules.IRPEMWC);
                    streamWriter.WriteLine("\"sediment_diagenesis_nutrient_linkage\":{0},", (object)subModules.IRPEMSD);
                    streamWriter.WriteLine("\"initial_carbon_biomass\":{");
                    streamWriter.WriteLine("\"shoot\":{0},", (object)subModules.RPSO);
                    streamWriter.WriteLine("\"root\":{0},", (object)subModules.RPRO);
                    streamWriter.WriteLine("\"epiphyte\":{0},", (object)subModules.RPEO);
                    streamWriter.WriteLine("\"detritus\":{0}", (object)subModules.RPDO);
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"const_bed_porewater_concentration\":{");
                    streamWriter.WriteLine("\"ammonia\":{0},", (object)subModules.SMNH4);
                    streamWriter.WriteLine("\"nitrate\":{0},", (object)subModules.SMNO3);
                    streamWriter.WriteLine("\"phosphate\":{0}", (object)subModules.SMPO4);
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"rooted_plant\":{");
                    streamWriter.WriteLine("\"average_shoot_height_above_bed\":{0},", (object)subModules.HRPS);
                    streamWriter.WriteLine("\"stoichiometric_ratios\":{");
                    streamWriter.WriteLine("\"root\":{");
                    streamWriter.WriteLine("\"nitrogen_to_carbon\":{0},", (object)subModules.RPRNC);
                    streamWriter.WriteLine("\"phosphorus_to_carbon\":{0}", (object)subModules.RPRPC);
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"shoot\":{");
                    streamWriter.WriteLine("\"oxygen_to_carbon\":{0},", (object)subModules.RPSOC);
                    streamWriter.WriteLine("\"nitrogen_to_carbon\":{0},", (object)subModules.RPSNC);
                    streamWriter.WriteLine("\"phosphorus_to_carbon\":{0}", (object)subModules.RPSPC);
                    streamWriter.WriteLine("}");
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"respiration\":{");
                    streamWriter.WriteLine("\"root\":{");
                    streamWriter.WriteLine("\"max_respiration_rate\":{0},", (object)subModules.RMRPR);
                    streamWriter.WriteLine("\"temperature_effects\":{");
                    streamWriter.WriteLine("\"suboptimal_temperature\":{0},", (object)subModules.TR1RPR);
                    streamWriter.WriteLine("\"superoptimal_temperature\":{0},", (object)subModules.TR2RPR);
                    streamWriter.WriteLine("\"suboptimal_temperature_effect\":{0},", (object)subModules.rKTR1RPR);
                    streamWriter.WriteLine("\"superoptimal_temperature_effect\":{0}", (object)subModules.rKTR2RPR);
                    streamWriter.WriteLine("}");
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"shoot\":{");
                    streamWriter.WriteLine("\"max_respiration_rate\":{0},", (object)subModules.RMRPS);
                    streamWriter.WriteLine("\"temperature_effects\":{");
                    streamWriter.WriteLine("\"suboptimal_temperature\":{0},", (object)subModules.TR1RPS);
                    streamWriter.WriteLine("\"superoptimal_temperature\":{0},", (object)subModules.TR2RPS);
                    streamWriter.WriteLine("\"suboptimal_temperature_effect\":{0},", (object)subModules.rKTR1RPS);
                    streamWriter.WriteLine("\"superoptimal_temperature_effect\":{0}", (object)subModules.rKTR2RPS);
                    streamWriter.WriteLine("}");
                    streamWriter.WriteLine("}");
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"excretion\":{");
                    streamWriter.WriteLine("\"root\":{");
                    // Braces for the inner object are passed as the first and last arguments
                    // because a literal brace in a composite format string would have to be
                    // doubled. The line expands to, for example,
                    // "fraction_of_carbon":{"RPOC":0.5,"LPOC":0.3,"DOC":0.2}, with a trailing
                    // comma since another member follows.
                    streamWriter.WriteLine("\"fraction_of_carbon\":{0}\"RPOC\":{1},\"LPOC\":{2},\"DOC\":{3}{4},", (object)"{", (object)subModules.FCRrpr, (object)subModules.FCLrpr, (object)subModules.FCDrpr, (object)"}");
                    streamWriter.WriteLine("\"fraction_of_phosphorus\":{0}\"RPOP\":{1},\"LPOP\":{2},\"DOP\":{3},\"PO4\":{4}{5},", (object)"{", (object)subModules.FPRrpr, (object)subModules.FPLrpr, (object)subModules.FPDrpr, (object)subModules.FPIrpr, (object)"}");
                    // The nitrogen line ends without a comma because it is the last member of the
                    // root excretion object.
                    streamWriter.WriteLine("\"fraction_of_nitrogen\":{0}\"RPON\":{1},\"LPON\":{2},\"DON\":{3},\"NH4\":{4}{5}", (object)"{", (object)subModules.FNRrpr, (object)subModules.FNLrpr, (object)subModules.FNDrpr, (object)subModules.FNIrpr, (object)"}");
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"shoot\":{");
                    streamWriter.WriteLine("\"fraction_of_carbon\":{0}\"RPOC\":{1},\"LPOC\":{2},\"DOC\":{3}{4},", (object)"{", (object)subModules.FCRrps, (object)subModules.FCLrps, (object)subModules.FCDrps, (object)"}");
                    streamWriter.WriteLine("\"fraction_of_phosphorus\":{0}\"RPOP\":{1},\"LPOP\":{2},\"DOP\":{3},\"PO4\":{4}{5},", (object)"{", (object)subModules.FPRrps, (object)subModules.FPLrps, (object)subModules.FPDrps, (object)subModules.FPIrps, (object)"}");
                    streamWriter.WriteLine("\"fraction_of_nitrogen\":{0}\"RPON\":{1},\"LPON\":{2},\"DON\":{3},\"NH4\":{4}{5}", (object)"{", (object)subModules.FNRrps, (object)subModules.FNLrps, (object)subModules.FNDrps, (object)subModules.FNIrps, (object)"}");
                    streamWriter.WriteLine("}");
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"growth\":{");
                    streamWriter.WriteLine("\"max_rooted_depth\":{0},", (object)subModules.HRPEMIC);
                    streamWriter.WriteLine("\"optimum_water_depth_for_growth\":{0},", (object)subModules.HOPT);
                    streamWriter.WriteLine("\"max_SSW_for_optimum_growth\":{0},", (object)subModules.rISSOM);
                    streamWriter.WriteLine("\"root_to_shoot_carbon_transport\":{");
                    streamWriter.WriteLine("\"transport_option\":{0},", (object)subModules.iJRPRS);
                    streamWriter.WriteLine("\"const_positive_carbon_transport\":{0},", (object)subModules.rJRPRSC);
                    streamWriter.WriteLine("\"transfer_rate_ratio\":{0},", (object)subModules.rKRPORS);
                    streamWriter.WriteLine("\"observed_ratio\":{0},", (object)subModules.ROSR);
                    streamWriter.WriteLine("\"light_dependent_transfer_rate\":{0},", (object)subModules.rKRPRS);
                    streamWriter.WriteLine("\"half_sat_solar_ratio_at_surface\":{0}", (object)subModules.rISSS);
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"root\":{");
                    streamWriter.WriteLine("\"nutrient_limits\":{");
                    streamWriter.WriteLine("\"half_sat_const_for_nitrogen_uptake_from_bed\":{0},", (object)subModules.rKHNRPR);
                    streamWriter.WriteLine("\"half_sat_const_for_phosphorus_uptake_from_bed\":{0}", (object)subModules.rKHPRPR);
                    streamWriter.WriteLine("}");
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"shoot\":{");
                    streamWriter.WriteLine("\"max_growth_rate\":{0},", (object)subModules.PMRPS);
                    streamWriter.WriteLine("\"fraction_of_production_transferred_to_roots\":{0},", (object)subModules.FPRPR);
                    streamWriter.WriteLine("\"half_sat_nitrogen_preference\":{0},", (object)subModules.rKHNPRPS);
                    streamWriter.WriteLine("\"self_shading\":{0},", (object)subModules.rKSH);
                    streamWriter.WriteLine("\"half_sat_const_for_irradiance\":{0},", (object)subModules.rKHI);
                    streamWriter.WriteLine("\"nutrient_limits\":{");
                    streamWriter.WriteLine("\"half_sat_const_for_nitrogen_uptake_from_water\":{0},", (object)subModules.rKHNRPS);
                    streamWriter.WriteLine("\"half_sat_const_for_phosphorus_uptake_from_water\":{0}", (object)subModules.rKHPRPS);
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"temperature_effects\":{");
                    streamWriter.WriteLine("\"suboptimal_temperature\":{0},", (object)subModules.TP1RPS);
                    streamWriter.WriteLine("\"superoptimal_temperature\":{0},", (object)subModules.TP2RPS);
                    streamWriter.WriteLine("\"suboptimal_temperature_effect\":{0},", (object)subModules.rKTP1RPS);
                    streamWriter.WriteLine("\"superoptimal_temperature_effect\":{0}", (object)subModules.rKTP2RPS);
                    streamWriter.WriteLine("}");
                    streamWriter.WriteLine("}");
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"non_respiration_loss\":{");
                    streamWriter.WriteLine("\"root\":{");
                    streamWriter.WriteLine("\"loss_rate\":{0},", (object)subModules.rLRPR);
                    streamWriter.WriteLine("\"fraction_of_carbon\":{0}\"RPOC\":{1},\"LPOC\":{2},\"DOC\":{3}{4},", (object)"{", (object)subModules.FCRLrpr, (object)subModules.FCLLrpr, (object)subModules.FCDLrpr, (object)"}");
                    streamWriter.WriteLine("\"fraction_of_phosphorus\":{0}\"RPOP\":{1},\"LPOP\":{2},\"DOP\":{3},\"PO4\":{4}{5},", (object)"{", (object)subModules.FPRLrpr, (object)subModules.FPLLrpr, (object)subModules.FPDLrpr, (object)subModules.FPILrpr, (object)"}");
                    streamWriter.WriteLine("\"fraction_of_nitrogen\":{0}\"RPON\":{1},\"LPON\":{2},\"DON\":{3},\"NH4\":{4}{5}", (object)"{", (object)subModules.FNRLrpr, (object)subModules.FNLLrpr, (object)subModules.FNDLrpr, (object)subModules.FNILrpr, (object)"}");
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"shoot\":{");
                    streamWriter.WriteLine("\"loss_rate\":{0},", (object)subModules.rLRPS);
                    streamWriter.WriteLine("\"fraction_to_detritus\":{0},", (object)subModules.FRPSD);
                    streamWriter.WriteLine("\"fraction_of_carbon\":{0}\"RPOC\":{1},\"LPOC\":{2},\"DOC\":{3}{4},", (object)"{", (object)subModules.FCRLrps, (object)subModules.FCLLrps, (object)subModules.FCDLrps, (object)"}");
                    streamWriter.WriteLine("\"fraction_of_phosphorus\":{0}\"RPOP\":{1},\"LPOP\":{2},\"DOP\":{3},\"PO4\":{4}{5},", (object)"{", (object)subModules.FPRLrps, (object)subModules.FPLLrps, (object)subModules.FPDLrps, (object)subModules.FPILrps, (object)"}");
                    streamWriter.WriteLine("\"fraction_of_nitrogen\":{0}\"RPON\":{1},\"LPON\":{2},\"DON\":{3},\"NH4\":{4}{5}", (object)"{", (object)subModules.FNRLrps, (object)subModules.FNLLrps, (object)subModules.FNDLrps, (object)subModules.FNILrps, (object)"}");
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"detritus\":{");
                    streamWriter.WriteLine("\"loss_rate_at_bottom\":{0},", (object)subModules.rLRPD);
                    streamWriter.WriteLine("\"fraction_of_carbon\":{0}\"RPOC\":{1},\"LPOC\":{2},\"DOC\":{3}{4},", (object)"{", (object)subModules.FCRLrpd, (object)subModules.FCLLrpd, (object)subModules.FCDLrpd, (object)"}");
                    streamWriter.WriteLine("\"fraction_of_phosphorus\":{0}\"RPOP\":{1},\"LPOP\":{2},\"DOP\":{3},\"PO4\":{4}{5},", (object)"{", (object)subModules.FPRLrpd, (object)subModules.FPLLrpd, (object)subModules.FPDLrpd, (object)subModules.FPILrpd, (object)"}");
                    streamWriter.WriteLine("\"fraction_of_nitrogen\":{0}\"RPON\":{1},\"LPON\":{2},\"DON\":{3},\"NH4\":{4}{5}", (object)"{", (object)subModules.FNRLrpd, (object)subModules.FNLLrpd, (object)subModules.FNDLrpd, (object)subModules.FNILrpd, (object)"}");
                    streamWriter.WriteLine("}");
                    streamWriter.WriteLine("},");
                    // The three shares are written as an array in FRPRRPG1, 2, 3 order, which the
                    // reader maps back by position.
                    streamWriter.WriteLine("\"transfer_of_root_generated_RPOM_to_sediment\":[{0},{1},{2}]", (object)subModules.FRPRRPG1, (object)subModules.FRPRRPG2, (object)subModules.FRPRRPG3);
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"epiphyte\":{");
                    streamWriter.WriteLine("\"stoichiometric_ratios\":{");
                    streamWriter.WriteLine("\"oxygen_to_carbon\":{0},", (object)subModules.RPEOC);
                    streamWriter.WriteLine("\"nitrogen_to_carbon\":{0},", (object)subModules.RPENC);
                    streamWriter.WriteLine("\"phosphorus_to_carbon\":{0},", (object)subModules.RPEPC);
                    streamWriter.WriteLine("\"carbon_to_chlorophyll_ratio\":{0}", (object)subModules.CChlRPE);
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"respiration\":{");
                    streamWriter.WriteLine("\"max_respiration_rate\":{0},", (object)subModules.RMRPE);
                    streamWriter.WriteLine("\"temperature_effects\":{");
                    streamWriter.WriteLine("\"suboptimal_temperature\":{0},", (object)subModules.TR1RPE);
                    streamWriter.WriteLine("\"superoptimal_temperature\":{0},", (object)subModules.TR2RPE);
                    streamWriter.WriteLine("\"suboptimal_temperature_effect\":{0},", (object)subModules.rKTR1RPE);
                    streamWriter.WriteLine("\"superoptimal_temperature_effect\":{0}", (object)subModules.rKTR2RPE);
                    streamWriter.WriteLine("}");
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"excretion\":{");
                    streamWriter.WriteLine("\"fraction_of_carbon\":{0}\"RPOC\":{1},\"LPOC\":{2},\"DOC\":{3}{4},", (object)"{", (object)subModules.FCRrpe, (object)subModules.FCLrpe, (object)subModules.FCDrpe, (object)"}");
                    streamWriter.WriteLine("\"fraction_of_phosphorus\":{0}\"RPOP\":{1},\"LPOP\":{2},\"DOP\":{3},\"PO4\":{4}{5},", (object)"{", (object)subModules.FPRrpe, (object)subModules.FPLrpe, (object)subModules.FPDrpe, (object)subModules.FPIrpe, (object)"}");
                    streamWriter.WriteLine("\"fraction_of_nitrogen\":{0}\"RPON\":{1},\"LPON\":{2},\"DON\":{3},\"NH4\":{4}{5}", (object)"{", (object)subModules.FNRrpe, (object)subModules.FNLrpe, (object)subModules.FNDrpe, (object)subModules.FNIrpe, (object)"}");
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"growth\":{");
                    streamWriter.WriteLine("\"growing_option\":{0},", (object)subModules.IRPEME);
                    streamWriter.WriteLine("\"max_growth_rate\":{0},", (object)subModules.PMRPE);
                    streamWriter.WriteLine("\"half_sat_nitrogen_preference\":{0},", (object)subModules.rKHNPRPE);
                    streamWriter.WriteLine("\"max_SSW_for_optimum_growth\":{0},", (object)subModules.rISSOEM);
                    streamWriter.WriteLine("\"light_extinction_coef_for_chlorophyll\":{0},", (object)subModules.rKeRPE);
                    streamWriter.WriteLine("\"nutrient_limits\":{");
                    streamWriter.WriteLine("\"half_sat_const_for_nitrogen_uptake\":{0},", (object)subModules.rKHNRPE);
                    streamWriter.WriteLine("\"half_sat_const_for_phosphorus_uptake\":{0}", (object)subModules.rKHPRPE);
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"temperature_effects\":{");
                    streamWriter.WriteLine("\"suboptimal_temperature\":{0},", (object)subModules.TP1RPE);
                    streamWriter.WriteLine("\"superoptimal_temperature\":{0},", (object)subModules.TP2RPE);
                    streamWriter.WriteLine("\"suboptimal_temperature_effect\":{0},", (object)subModules.rKTP1RPE);
                    streamWriter.WriteLine("\"superoptimal_temperature_effect\":{0}", (object)subModules.rKTP2RPE);
                    streamWriter.WriteLine("}");
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"non_respiration_loss\":{");
                    streamWriter.WriteLine("\"loss_rate\":{0},", (object)subModules.rLRPE);
                    streamWriter.WriteLine("\"fraction_of_carbon\":{0}\"RPOC\":{1},\"LPOC\":{2},\"DOC\":{3}{4},", (object)"{", (object)subModules.FCRLrpe, (object)subModules.FCLLrpe, (object)subModules.FCDLrpe, (object)"}");
                    streamWriter.WriteLine("\"fraction_of_phosphorus\":{0}\"RPOP\":{1},\"LPOP\":{2},\"DOP\":{3},\"PO4\":{4}{5},", (object)"{", (object)subModules.FPRLrpe, (object)subModules.FPLLrpe, (object)subModules.FPDLrpe, (object)subModules.FPILrpe, (object)"}");
                    streamWriter.WriteLine("\"fraction_of_nitrogen\":{0}\"RPON\":{1},\"LPON\":{2},\"DON\":{3},\"NH4\":{4}{5}", (object)"{", (object)subModules.FNRLrpe, (object)subModules.FNLLrpe, (object)subModules.FNDLrpe, (object)subModules.FNILrpe, (object)"}");
                    streamWriter.WriteLine("}");
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"salinity_toxicity\":{");
                    streamWriter.WriteLine("\"salinity_effect_option\":{0},", (object)subModules.iSTOXRPE);
                    streamWriter.WriteLine("\"STOXS\":{0},", (object)subModules.STOXS);
                    streamWriter.WriteLine("\"STOXE\":{0}", (object)subModules.STOXE);
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"output\":{");
                    streamWriter.WriteLine("\"number_of_EE_WC_writes\":{0},", (object)subModules.NRPEMEE);
                    streamWriter.WriteLine("\"spatial_output\":{");
                    streamWriter.WriteLine("\"output_option\":{0},", (object)subModules.ISRPEMSPAC);
                    streamWriter.WriteLine("\"output_frequency\":{0}", (object)subModules.ISRPEMSPFR);
                    streamWriter.WriteLine("},");
                    streamWriter.WriteLine("\"time_series_output\":{");
                    streamWriter.WriteLine("\"output_option\":{0},", (object)subModules.ISRPEMTIME);
                    streamWriter.WriteLine("\"output_frequency\":{0},", (object)subModules.ISRPEMTIFR);
                    streamWriter.WriteLine("\"number_of_locations\":{0},", (object)subModules.ISRPEMTILC);
                    streamWriter.WriteLine("\"output_locations\":[");
                    // A comma goes before every pair except the first. Example: locations (3,4)
                    // and (5,6) produce "[3,4]" then ",[5,6]" on the next line, a valid array.
                    // With ISRPEMTILC of 0 the array is written empty.
                    for (int index = 0; index < subModules.ISRPEMTILC; ++index)
                        streamWriter.WriteLine("{0}[{1},{2}]", (object)(index > 0 ? "," : ""), (object)subModules.IRPEMTS[index], (object)subModules.JRPEMTS[index]);
                    streamWriter.WriteLine("]");
                    streamWriter.WriteLine("}");
                    streamWriter.WriteLine("}");
                    streamWriter.WriteLine("}");
                }
            }
            catch (Exception ex)
            {
                // The message names wq_rpem.jnp whatever file was actually being written, and the
                // exception is only logged, not raised.
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log(Constants.ErrorPrefix + string.Format("Failed to write {0} file ", (object)"wq_rpem.jnp") + ex.Message);
            }
        }

        /// <summary>
        /// The class holds no fields, so Dispose has nothing to release; it only satisfies
        /// IDisposable.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
