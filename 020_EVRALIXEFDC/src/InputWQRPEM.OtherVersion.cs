/*
 * Loads and saves the rooted plant and epiphyte settings held on the water quality module's RPEM
 * object, in three forms: a card-based text file, a JSON variant and a per-cell initial condition
 * file. ReadFromFile scans the text file for card title lines and hands the open reader to the
 * matching ReadCard method, which skips comment lines and parses one data line into RPEM fields.
 * WriteToFile walks the card list from WaterQualityCards, writing each header block and then that
 * card's values in the column order the readers expect. C26 must precede C27, because C27 is sized
 * by a count C26 supplies. QA_Check prints warnings for inconsistent values.
 */
using EVRALIX.Common;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.SystemHelpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Groups static readers, writers and header builders for the RPEM input. Instances hold no
    /// state, and every method works on the RPEMModule reached through a Model's WQModule or passed
    /// in directly.
    /// </summary>
    public class InputWQRPEM : IDisposable
    {
        /// <summary>
        /// Receives the label of a card that parsed cleanly. Each ReadCard method calls it as its
        /// last step, and only when that card's local error count is still zero.
        /// </summary>
        public static void AddToCheckin(string CardNo)
        {
        }

        /// <summary>
        /// Builds the ordered list of 28 cards, C0 through C27, pairing each label with its header
        /// builder. WriteToFile emits cards in exactly this order. ReadFromFile relies on that
        /// order where C27 uses the location count read from C26, so new cards should be appended
        /// rather than inserted.
        /// </summary>
        public static List<InputCard> WaterQualityCards()
        {
            List<InputCard> card = new List<InputCard>();

            // C0 contributes only a title block. ReadFromFile has no branch for it, so the run
            // title written beneath it is never read back.
            InputCard.AddCard(card, "C0", InputWQRPEM.CardHeader_C0);
            InputCard.AddCard(card, "C1", InputWQRPEM.CardHeader_C1);
            InputCard.AddCard(card, "C2", InputWQRPEM.CardHeader_C2);
            InputCard.AddCard(card, "C3", InputWQRPEM.CardHeader_C3);
            InputCard.AddCard(card, "C4", InputWQRPEM.CardHeader_C4);
            InputCard.AddCard(card, "C5", InputWQRPEM.CardHeader_C5);
            InputCard.AddCard(card, "C6", InputWQRPEM.CardHeader_C6);
            InputCard.AddCard(card, "C7", InputWQRPEM.CardHeader_C7);
            InputCard.AddCard(card, "C8", InputWQRPEM.CardHeader_C8);
            InputCard.AddCard(card, "C9", InputWQRPEM.CardHeader_C9);
            InputCard.AddCard(card, "C10", InputWQRPEM.CardHeader_C10);
            InputCard.AddCard(card, "C11", InputWQRPEM.CardHeader_C11);
            InputCard.AddCard(card, "C12", InputWQRPEM.CardHeader_C12);
            InputCard.AddCard(card, "C13", InputWQRPEM.CardHeader_C13);
            InputCard.AddCard(card, "C14", InputWQRPEM.CardHeader_C14);
            InputCard.AddCard(card, "C15", InputWQRPEM.CardHeader_C15);
            InputCard.AddCard(card, "C16", InputWQRPEM.CardHeader_C16);
            InputCard.AddCard(card, "C17", InputWQRPEM.CardHeader_C17);
            InputCard.AddCard(card, "C18", InputWQRPEM.CardHeader_C18);
            InputCard.AddCard(card, "C19", InputWQRPEM.CardHeader_C19);
            InputCard.AddCard(card, "C20", InputWQRPEM.CardHeader_C20);
            InputCard.AddCard(card, "C21", InputWQRPEM.CardHeader_C21);
            InputCard.AddCard(card, "C22", InputWQRPEM.CardHeader_C22);
            InputCard.AddCard(card, "C23", InputWQRPEM.CardHeader_C23);
            InputCard.AddCard(card, "C24", InputWQRPEM.CardHeader_C24);
            InputCard.AddCard(card, "C25", InputWQRPEM.CardHeader_C25);
            // C26 has to come before C27: WriteToFile writes ISRPEMTILC on the C26 line, and
            // ReadCard_C27 sizes its location arrays from that value, which must already have been
            // read.
            InputCard.AddCard(card, "C26", InputWQRPEM.CardHeader_C26);
            InputCard.AddCard(card, "C27", InputWQRPEM.CardHeader_C27);

            // A new list is built on every call, so a caller that edits the returned list does not
            // affect later calls.
            return card;
        }

        /// <summary>
        /// Reads card C1: the initial condition and nutrient linkage switches, the rooted depth
        /// limit, the four starting biomasses and, optionally, three constant porewater
        /// concentrations. It consumes lines from fi up to and including the first data line,
        /// leaving the reader positioned so that ReadFromFile resumes scanning right after it.
        /// </summary>
        static public void ReadCard_C01(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            // err counts failures for this card only; any non-zero value suppresses the
            // AddToCheckin call at the end of the method.
            int err = 0;
            string line = "";
            // Skips the card's own header block: every line starting with C, E, !, *, $ or # is
            // treated as a comment. Data lines therefore must not begin with any of these
            // characters, which is why WriteToFile starts each value line with a space. If the
            // stream ends first, the last line read is used as the data line even when it is a
            // comment.
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            // ParseDataLine splits the line into values and any trailing comment text; its return
            // value is tested below against how many fields this card indexes.
            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Eight fields, indexes 0 to 7, are required before anything is parsed. With fewer, no
            // field is touched and the card is logged as an error.
            if (ret > 7)
            {
                // Fields are assigned one at a time, so if a later field throws, the ones already
                // assigned keep their new values and the card is left partly applied.
                try
                {
                    // Every value from this card is stored on the RPEM object reached through wq.
                    // The parse helpers receive each field's current value as their second
                    // argument.
                    RPEMModule wq_rpem = wq.RPEM;
                    // The first four columns are integers, including HRPEMIC, the depth limit that
                    // ReadFromICFile compares against cell depths when the initial condition
                    // option is 0.
                    wq_rpem.INITRPEM = Utilities.ParseInt(values[0], wq_rpem.INITRPEM);
                    wq_rpem.IRPEMWC = Utilities.ParseInt(values[1], wq_rpem.IRPEMWC);
                    wq_rpem.IRPEMSD = Utilities.ParseInt(values[2], wq_rpem.IRPEMSD);
                    wq_rpem.HRPEMIC = Utilities.ParseInt(values[3], wq_rpem.HRPEMIC);
                    wq_rpem.RPSO = Utilities.ParseFltSafe(values[4], wq_rpem.RPSO);
                    wq_rpem.RPRO = Utilities.ParseFltSafe(values[5], wq_rpem.RPRO);
                    wq_rpem.RPEO = Utilities.ParseFltSafe(values[6], wq_rpem.RPEO);
                    wq_rpem.RPDO = Utilities.ParseFltSafe(values[7], wq_rpem.RPDO);
                    // The three porewater columns are optional. A return of 8 to 10 parses the
                    // first eight fields and leaves SMNH4, SMNO3 and SMPO4 unchanged; only a
                    // return of 11 or more reaches index 10 and sets all three.
                    if (ret > 10)
                    {
                        wq_rpem.SMNH4 = Utilities.ParseFltSafe(values[8], wq_rpem.SMNH4);
                        wq_rpem.SMNO3 = Utilities.ParseFltSafe(values[9], wq_rpem.SMNO3);
                        wq_rpem.SMPO4 = Utilities.ParseFltSafe(values[10], wq_rpem.SMPO4);
                    }
                }
                catch
                {
                    // Any exception inside the block, such as an index past the end of values,
                    // lands here; it is counted and logged against this card with 2 as the third
                    // argument.
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                // Too few values: the card is logged and every C1 field keeps its previous value.
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
            }

            // Reached whether or not an error was logged; only a card with no error is passed to
            // AddToCheckin.
            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C2, the eight stoichiometric ratios listed in its header: oxygen to carbon
        /// for shoots and epiphytes, then nitrogen and phosphorus to carbon for shoots, roots and
        /// epiphytes. It follows the same skip, parse and log sequence as ReadCard_C01, but all
        /// eight fields are floating point and none is optional.
        /// </summary>
        static public void ReadCard_C02(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                // The C2 header includes a line of sample values that begins with "C", so it is
                // skipped with the other comment lines instead of being parsed as data.
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // At least eight values are needed; with exactly eight, every index from 0 to 7
            // exists.
            if (ret > 7)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // This order matches the C2 line in WriteToFile and the column names on the
                    // header's last line, so changing one of the three requires changing the
                    // others.
                    wq_rpem.RPSOC = Utilities.ParseFltSafe(values[0], wq_rpem.RPSOC);
                    wq_rpem.RPEOC = Utilities.ParseFltSafe(values[1], wq_rpem.RPEOC);
                    wq_rpem.RPSNC = Utilities.ParseFltSafe(values[2], wq_rpem.RPSNC);
                    wq_rpem.RPRNC = Utilities.ParseFltSafe(values[3], wq_rpem.RPRNC);
                    wq_rpem.RPENC = Utilities.ParseFltSafe(values[4], wq_rpem.RPENC);
                    wq_rpem.RPSPC = Utilities.ParseFltSafe(values[5], wq_rpem.RPSPC);
                    wq_rpem.RPRPC = Utilities.ParseFltSafe(values[6], wq_rpem.RPRPC);
                    wq_rpem.RPEPC = Utilities.ParseFltSafe(values[7], wq_rpem.RPEPC);
                }
                catch
                {
                    // A failure while parsing is logged with 2 as the third argument.
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                // A short line is logged with 1 as the third argument, which keeps it distinct
                // from the parse failure logged above.
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C3: shoot growth rate, the share of production passed to roots, shoot
        /// respiration and loss rates, the share of loss sent to detritus, the nitrogen preference
        /// constant, self-shading and the irradiance half-saturation constant, eight floating point
        /// values in one data line.
        /// </summary>
        static public void ReadCard_C03(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // A line with seven values is rejected whole, leaving all eight fields unchanged.
            if (ret > 7)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // These eight fields can also be set from the rooted_plant sections of the
                    // JSON file, so both readers feed the same storage.
                    wq_rpem.PMRPS = Utilities.ParseFltSafe(values[0], wq_rpem.PMRPS);
                    wq_rpem.FPRPR = Utilities.ParseFltSafe(values[1], wq_rpem.FPRPR);
                    wq_rpem.RMRPS = Utilities.ParseFltSafe(values[2], wq_rpem.RMRPS);
                    wq_rpem.rLRPS = Utilities.ParseFltSafe(values[3], wq_rpem.rLRPS);
                    wq_rpem.FRPSD = Utilities.ParseFltSafe(values[4], wq_rpem.FRPSD);
                    wq_rpem.rKHNPRPS = Utilities.ParseFltSafe(values[5], wq_rpem.rKHNPRPS);
                    wq_rpem.rKSH = Utilities.ParseFltSafe(values[6], wq_rpem.rKSH);
                    wq_rpem.rKHI = Utilities.ParseFltSafe(values[7], wq_rpem.rKHI);
                }
                catch
                {
                    // Fields assigned before the failing one keep their new values.
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C4: the root respiration rate, the root non-respiration loss rate and the
        /// detritus loss rate, three floating point values.
        /// </summary>
        static public void ReadCard_C04(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Three values are needed, indexes 0 to 2; a two-value line is logged and leaves
            // RMRPR, rLRPR and rLRPD unchanged.
            if (ret > 2)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // The JSON reader fills the same three fields from the root respiration, root
                    // loss and detritus loss sections.
                    wq_rpem.RMRPR = Utilities.ParseFltSafe(values[0], wq_rpem.RMRPR);
                    wq_rpem.rLRPR = Utilities.ParseFltSafe(values[1], wq_rpem.rLRPR);
                    wq_rpem.rLRPD = Utilities.ParseFltSafe(values[2], wq_rpem.rLRPD);
                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C5: the root-to-shoot carbon transport option iJRPRS followed by the five
        /// rates and ratios used by its modes, as listed in the C5 header.
        /// </summary>
        static public void ReadCard_C05(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Six values are needed, indexes 0 to 5.
            if (ret > 5)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // The first column selects the transport mode, documented in the header as 0,
                    // 1 or 2, and is parsed as an integer; the other five are floats.
                    wq_rpem.iJRPRS = Utilities.ParseInt(values[0], wq_rpem.iJRPRS);
                    wq_rpem.rJRPRSC = Utilities.ParseFltSafe(values[1], wq_rpem.rJRPRSC);
                    wq_rpem.rKRPORS = Utilities.ParseFltSafe(values[2], wq_rpem.rKRPORS);
                    wq_rpem.ROSR = Utilities.ParseFltSafe(values[3], wq_rpem.ROSR);
                    wq_rpem.rKRPRS = Utilities.ParseFltSafe(values[4], wq_rpem.rKRPRS);
                    wq_rpem.rISSS = Utilities.ParseFltSafe(values[5], wq_rpem.rISSS);
                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                // A short line is logged and the transport settings stay as they were.
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C6: the epiphyte switch IRPEME, then the epiphyte growth, respiration and
        /// loss rates and the epiphyte nitrogen preference constant.
        /// </summary>
        static public void ReadCard_C06(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Five values are needed; a line with the switch and only three numbers is rejected
            // whole.
            if (ret > 4)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // The integer switch comes first, matching the integer column WriteToFile
                    // writes for it with the D format.
                    wq_rpem.IRPEME = Utilities.ParseInt(values[0], wq_rpem.IRPEME);
                    wq_rpem.PMRPE = Utilities.ParseFltSafe(values[1], wq_rpem.PMRPE);
                    wq_rpem.RMRPE = Utilities.ParseFltSafe(values[2], wq_rpem.RMRPE);
                    wq_rpem.rLRPE = Utilities.ParseFltSafe(values[3], wq_rpem.rLRPE);
                    wq_rpem.rKHNPRPE = Utilities.ParseFltSafe(values[4], wq_rpem.rKHNPRPE);
                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C7: six half-saturation constants, for nitrogen and then phosphorus uptake,
        /// each taken in shoot-from-water, root-from-bed and epiphyte order.
        /// </summary>
        static public void ReadCard_C07(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Six values are required, indexes 0 to 5.
            if (ret > 5)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // Nitrogen constants occupy columns 0 to 2 and phosphorus constants columns 3
                    // to 5.
                    wq_rpem.rKHNRPS = Utilities.ParseFltSafe(values[0], wq_rpem.rKHNRPS);
                    wq_rpem.rKHNRPR = Utilities.ParseFltSafe(values[1], wq_rpem.rKHNRPR);
                    wq_rpem.rKHNRPE = Utilities.ParseFltSafe(values[2], wq_rpem.rKHNRPE);
                    wq_rpem.rKHPRPS = Utilities.ParseFltSafe(values[3], wq_rpem.rKHPRPS);
                    wq_rpem.rKHPRPR = Utilities.ParseFltSafe(values[4], wq_rpem.rKHPRPR);
                    wq_rpem.rKHPRPE = Utilities.ParseFltSafe(values[5], wq_rpem.rKHPRPE);
                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C8: for shoots and then epiphytes, the lower and upper limits of the optimal
        /// growth temperature range and the two coefficients applied below and above it.
        /// </summary>
        static public void ReadCard_C08(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Eight values are required, indexes 0 to 7.
            if (ret > 7)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // QA_Check later compares the limits read here and warns when TP2RPS is below
                    // TP1RPS or TP2RPE is below TP1RPE.
                    wq_rpem.TP1RPS = Utilities.ParseFltSafe(values[0], wq_rpem.TP1RPS);
                    wq_rpem.TP2RPS = Utilities.ParseFltSafe(values[1], wq_rpem.TP2RPS);
                    wq_rpem.rKTP1RPS = Utilities.ParseFltSafe(values[2], wq_rpem.rKTP1RPS);
                    wq_rpem.rKTP2RPS = Utilities.ParseFltSafe(values[3], wq_rpem.rKTP2RPS);
                    wq_rpem.TP1RPE = Utilities.ParseFltSafe(values[4], wq_rpem.TP1RPE);
                    wq_rpem.TP2RPE = Utilities.ParseFltSafe(values[5], wq_rpem.TP2RPE);
                    wq_rpem.rKTP1RPE = Utilities.ParseFltSafe(values[6], wq_rpem.rKTP1RPE);
                    wq_rpem.rKTP2RPE = Utilities.ParseFltSafe(values[7], wq_rpem.rKTP2RPE);
                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C9: shoot height, optimum water depth, the epiphyte light extinction
        /// coefficient, the epiphyte carbon-to-chlorophyll ratio and the maximum optimum light
        /// levels for plants and epiphytes.
        /// </summary>
        static public void ReadCard_C09(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Six values are required, indexes 0 to 5.
            if (ret > 5)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // HRPS and HOPT are labelled "Not Used" in the C9 header, yet they are still
                    // read here and written by WriteToFile, so their values survive a load and
                    // save.
                    wq_rpem.HRPS = Utilities.ParseFltSafe(values[0], wq_rpem.HRPS);
                    wq_rpem.HOPT = Utilities.ParseFltSafe(values[1], wq_rpem.HOPT);
                    wq_rpem.rKeRPE = Utilities.ParseFltSafe(values[2], wq_rpem.rKeRPE);
                    wq_rpem.CChlRPE = Utilities.ParseFltSafe(values[3], wq_rpem.CChlRPE);
                    wq_rpem.rISSOM = Utilities.ParseFltSafe(values[4], wq_rpem.rISSOM);
                    wq_rpem.rISSOEM = Utilities.ParseFltSafe(values[5], wq_rpem.rISSOEM);
                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C10: the salinity toxicity switch and its two values, which the C10 header
        /// marks as not used; they still pass through load and save unchanged.
        /// </summary>
        static public void ReadCard_C10(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Three values are required, indexes 0 to 2.
            if (ret > 2)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // iSTOXRPE is the only integer on this card; WriteToFile writes it with a
                    // width of 11.
                    wq_rpem.iSTOXRPE = Utilities.ParseInt(values[0], wq_rpem.iSTOXRPE);
                    wq_rpem.STOXS = Utilities.ParseFltSafe(values[1], wq_rpem.STOXS);
                    wq_rpem.STOXE = Utilities.ParseFltSafe(values[2], wq_rpem.STOXE);
                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C11: the lower and upper optimal temperatures and the two outer coefficients
        /// for shoot respiration, then the same four values for root respiration.
        /// </summary>
        static public void ReadCard_C11(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Eight values are required, indexes 0 to 7.
            if (ret > 7)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // QA_Check compares TR2RPS with TR1RPS and TR2RPR with TR1RPR, warning when an
                    // upper limit is lower.
                    wq_rpem.TR1RPS = Utilities.ParseFltSafe(values[0], wq_rpem.TR1RPS);
                    wq_rpem.TR2RPS = Utilities.ParseFltSafe(values[1], wq_rpem.TR2RPS);
                    wq_rpem.rKTR1RPS = Utilities.ParseFltSafe(values[2], wq_rpem.rKTR1RPS);
                    wq_rpem.rKTR2RPS = Utilities.ParseFltSafe(values[3], wq_rpem.rKTR2RPS);
                    wq_rpem.TR1RPR = Utilities.ParseFltSafe(values[4], wq_rpem.TR1RPR);
                    wq_rpem.TR2RPR = Utilities.ParseFltSafe(values[5], wq_rpem.TR2RPR);
                    wq_rpem.rKTR1RPR = Utilities.ParseFltSafe(values[6], wq_rpem.rKTR1RPR);
                    wq_rpem.rKTR2RPR = Utilities.ParseFltSafe(values[7], wq_rpem.rKTR2RPR);
                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C12: the epiphyte respiration temperature range and its two outer
        /// coefficients.
        /// </summary>
        static public void ReadCard_C12(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Four values are required, indexes 0 to 3. QA_Check later warns if TR2RPE is below
            // TR1RPE.
            if (ret > 3)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // The JSON reader fills these four fields from the epiphyte respiration
                    // section.
                    wq_rpem.TR1RPE = Utilities.ParseFltSafe(values[0], wq_rpem.TR1RPE);
                    wq_rpem.TR2RPE = Utilities.ParseFltSafe(values[1], wq_rpem.TR2RPE);
                    wq_rpem.rKTR1RPE = Utilities.ParseFltSafe(values[2], wq_rpem.rKTR1RPE);
                    wq_rpem.rKTR2RPE = Utilities.ParseFltSafe(values[3], wq_rpem.rKTR2RPE);
                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C13: six shoot carbon fractions, three for respired carbon (refractory
        /// particulate, labile particulate, dissolved) and three for non-respired loss in the same
        /// order.
        /// </summary>
        static public void ReadCard_C13(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Six values are required, indexes 0 to 5.
            if (ret > 5)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // QA_Check expects each group of three to total 1.0 within ±0.0001. For
                    // example 0.5, 0.3 and 0.2 sum to 1.0 and pass, while 0.5, 0.3 and 0.3 give
                    // 1.1 and print a warning.
                    wq_rpem.FCRrps = Utilities.ParseFltSafe(values[0], wq_rpem.FCRrps);
                    wq_rpem.FCLrps = Utilities.ParseFltSafe(values[1], wq_rpem.FCLrps);
                    wq_rpem.FCDrps = Utilities.ParseFltSafe(values[2], wq_rpem.FCDrps);
                    wq_rpem.FCRLrps = Utilities.ParseFltSafe(values[3], wq_rpem.FCRLrps);
                    wq_rpem.FCLLrps = Utilities.ParseFltSafe(values[4], wq_rpem.FCLLrps);
                    wq_rpem.FCDLrps = Utilities.ParseFltSafe(values[5], wq_rpem.FCDLrps);

                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C14: the same six carbon fractions for roots, respired refractory, labile and
        /// dissolved first, then non-respired in the same order.
        /// </summary>
        static public void ReadCard_C14(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Six values are required, indexes 0 to 5.
            if (ret > 5)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // Both groups of three are checked by QA_Check against a sum of 1.0.
                    wq_rpem.FCRrpr = Utilities.ParseFltSafe(values[0], wq_rpem.FCRrpr);
                    wq_rpem.FCLrpr = Utilities.ParseFltSafe(values[1], wq_rpem.FCLrpr);
                    wq_rpem.FCDrpr = Utilities.ParseFltSafe(values[2], wq_rpem.FCDrpr);
                    wq_rpem.FCRLrpr = Utilities.ParseFltSafe(values[3], wq_rpem.FCRLrpr);
                    wq_rpem.FCLLrpr = Utilities.ParseFltSafe(values[4], wq_rpem.FCLLrpr);
                    wq_rpem.FCDLrpr = Utilities.ParseFltSafe(values[5], wq_rpem.FCDLrpr);

                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C15: the six epiphyte carbon fractions, laid out like C13 and C14.
        /// </summary>
        static public void ReadCard_C15(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Six values are required, indexes 0 to 5.
            if (ret > 5)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // Columns 0 to 2 are the respired group and 3 to 5 the non-respired group;
                    // each is summed separately by QA_Check.
                    wq_rpem.FCRrpe = Utilities.ParseFltSafe(values[0], wq_rpem.FCRrpe);
                    wq_rpem.FCLrpe = Utilities.ParseFltSafe(values[1], wq_rpem.FCLrpe);
                    wq_rpem.FCDrpe = Utilities.ParseFltSafe(values[2], wq_rpem.FCDrpe);
                    wq_rpem.FCRLrpe = Utilities.ParseFltSafe(values[3], wq_rpem.FCRLrpe);
                    wq_rpem.FCLLrpe = Utilities.ParseFltSafe(values[4], wq_rpem.FCLLrpe);
                    wq_rpem.FCDLrpe = Utilities.ParseFltSafe(values[5], wq_rpem.FCDLrpe);

                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C16: the three carbon fractions produced when detritus is lost; detritus has
        /// only this one group.
        /// </summary>
        static public void ReadCard_C16(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Three values are required; QA_Check expects them to total 1.0.
            if (ret > 2)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    wq_rpem.FCRLrpd = Utilities.ParseFltSafe(values[0], wq_rpem.FCRLrpd);
                    wq_rpem.FCLLrpd = Utilities.ParseFltSafe(values[1], wq_rpem.FCLLrpd);
                    wq_rpem.FCDLrpd = Utilities.ParseFltSafe(values[2], wq_rpem.FCDLrpd);
                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C17: eight shoot phosphorus fractions, respired refractory, labile, dissolved
        /// and phosphate, then the same four for non-respired loss.
        /// </summary>
        static public void ReadCard_C17(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Eight values are required, indexes 0 to 7.
            if (ret > 7)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // Columns 0 to 3 form one group and 4 to 7 the other. QA_Check tests each
                    // group of four against a sum of 1.0, so 0.25 in every column passes.
                    wq_rpem.FPRrps = Utilities.ParseFltSafe(values[0], wq_rpem.FPRrps);
                    wq_rpem.FPLrps = Utilities.ParseFltSafe(values[1], wq_rpem.FPLrps);
                    wq_rpem.FPDrps = Utilities.ParseFltSafe(values[2], wq_rpem.FPDrps);
                    wq_rpem.FPIrps = Utilities.ParseFltSafe(values[3], wq_rpem.FPIrps);

                    // From here the columns belong to the non-respired group.
                    wq_rpem.FPRLrps = Utilities.ParseFltSafe(values[4], wq_rpem.FPRLrps);
                    wq_rpem.FPLLrps = Utilities.ParseFltSafe(values[5], wq_rpem.FPLLrps);
                    wq_rpem.FPDLrps = Utilities.ParseFltSafe(values[6], wq_rpem.FPDLrps);
                    wq_rpem.FPILrps = Utilities.ParseFltSafe(values[7], wq_rpem.FPILrps);
                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C18: the eight root phosphorus fractions, laid out like C17.
        /// </summary>
        static public void ReadCard_C18(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Eight values are required, indexes 0 to 7.
            if (ret > 7)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // Respired fractions fill columns 0 to 3 and non-respired ones columns 4 to 7.
                    wq_rpem.FPRrpr = Utilities.ParseFltSafe(values[0], wq_rpem.FPRrpr);
                    wq_rpem.FPLrpr = Utilities.ParseFltSafe(values[1], wq_rpem.FPLrpr);
                    wq_rpem.FPDrpr = Utilities.ParseFltSafe(values[2], wq_rpem.FPDrpr);
                    wq_rpem.FPIrpr = Utilities.ParseFltSafe(values[3], wq_rpem.FPIrpr);

                    wq_rpem.FPRLrpr = Utilities.ParseFltSafe(values[4], wq_rpem.FPRLrpr);
                    wq_rpem.FPLLrpr = Utilities.ParseFltSafe(values[5], wq_rpem.FPLLrpr);
                    wq_rpem.FPDLrpr = Utilities.ParseFltSafe(values[6], wq_rpem.FPDLrpr);
                    wq_rpem.FPILrpr = Utilities.ParseFltSafe(values[7], wq_rpem.FPILrpr);
                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C19: the eight epiphyte phosphorus fractions, laid out like C17.
        /// </summary>
        static public void ReadCard_C19(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Eight values are required, indexes 0 to 7.
            if (ret > 7)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // The JSON reader fills the same eight fields from the epiphyte excretion and
                    // non-respiration loss sections.
                    wq_rpem.FPRrpe = Utilities.ParseFltSafe(values[0], wq_rpem.FPRrpe);
                    wq_rpem.FPLrpe = Utilities.ParseFltSafe(values[1], wq_rpem.FPLrpe);
                    wq_rpem.FPDrpe = Utilities.ParseFltSafe(values[2], wq_rpem.FPDrpe);
                    wq_rpem.FPIrpe = Utilities.ParseFltSafe(values[3], wq_rpem.FPIrpe);
                    wq_rpem.FPRLrpe = Utilities.ParseFltSafe(values[4], wq_rpem.FPRLrpe);
                    wq_rpem.FPLLrpe = Utilities.ParseFltSafe(values[5], wq_rpem.FPLLrpe);
                    wq_rpem.FPDLrpe = Utilities.ParseFltSafe(values[6], wq_rpem.FPDLrpe);
                    wq_rpem.FPILrpe = Utilities.ParseFltSafe(values[7], wq_rpem.FPILrpe);
                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C20: four detritus phosphorus fractions, refractory, labile, dissolved and
        /// phosphate.
        /// </summary>
        static public void ReadCard_C20(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Four values are required, the highest index read being 3.
            if (ret > 3)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // QA_Check expects these four to total 1.0.
                    wq_rpem.FPRLrpd = Utilities.ParseFltSafe(values[0], wq_rpem.FPRLrpd);
                    wq_rpem.FPLLrpd = Utilities.ParseFltSafe(values[1], wq_rpem.FPLLrpd);
                    wq_rpem.FPDLrpd = Utilities.ParseFltSafe(values[2], wq_rpem.FPDLrpd);
                    wq_rpem.FPILrpd = Utilities.ParseFltSafe(values[3], wq_rpem.FPILrpd);
                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C21: eight shoot nitrogen fractions, respired refractory, labile, dissolved
        /// and ammonia, then the same four for non-respired loss.
        /// </summary>
        static public void ReadCard_C21(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Eight values are required, indexes 0 to 7.
            if (ret > 7)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // Columns 0 to 3 are the respired group that QA_Check sums to 1.0.
                    wq_rpem.FNRrps = Utilities.ParseFltSafe(values[0], wq_rpem.FNRrps);
                    wq_rpem.FNLrps = Utilities.ParseFltSafe(values[1], wq_rpem.FNLrps);
                    wq_rpem.FNDrps = Utilities.ParseFltSafe(values[2], wq_rpem.FNDrps);
                    wq_rpem.FNIrps = Utilities.ParseFltSafe(values[3], wq_rpem.FNIrps);

                    // Columns 4 to 7 are the non-respired group, checked as a separate sum.
                    wq_rpem.FNRLrps = Utilities.ParseFltSafe(values[4], wq_rpem.FNRLrps);
                    wq_rpem.FNLLrps = Utilities.ParseFltSafe(values[5], wq_rpem.FNLLrps);
                    wq_rpem.FNDLrps = Utilities.ParseFltSafe(values[6], wq_rpem.FNDLrps);
                    wq_rpem.FNILrps = Utilities.ParseFltSafe(values[7], wq_rpem.FNILrps);
                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C22: the eight root nitrogen fractions, laid out like C21.
        /// </summary>
        static public void ReadCard_C22(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Eight values are required, indexes 0 to 7.
            if (ret > 7)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // Respired fractions fill columns 0 to 3 and non-respired ones columns 4 to 7.
                    wq_rpem.FNRrpr = Utilities.ParseFltSafe(values[0], wq_rpem.FNRrpr);
                    wq_rpem.FNLrpr = Utilities.ParseFltSafe(values[1], wq_rpem.FNLrpr);
                    wq_rpem.FNDrpr = Utilities.ParseFltSafe(values[2], wq_rpem.FNDrpr);
                    wq_rpem.FNIrpr = Utilities.ParseFltSafe(values[3], wq_rpem.FNIrpr);

                    wq_rpem.FNRLrpr = Utilities.ParseFltSafe(values[4], wq_rpem.FNRLrpr);
                    wq_rpem.FNLLrpr = Utilities.ParseFltSafe(values[5], wq_rpem.FNLLrpr);
                    wq_rpem.FNDLrpr = Utilities.ParseFltSafe(values[6], wq_rpem.FNDLrpr);
                    wq_rpem.FNILrpr = Utilities.ParseFltSafe(values[7], wq_rpem.FNILrpr);
                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C23: the eight epiphyte nitrogen fractions, laid out like C21.
        /// </summary>
        static public void ReadCard_C23(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Eight values are required, indexes 0 to 7.
            if (ret > 7)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // The JSON reader fills these from the epiphyte excretion section.
                    wq_rpem.FNRrpe = Utilities.ParseFltSafe(values[0], wq_rpem.FNRrpe);
                    wq_rpem.FNLrpe = Utilities.ParseFltSafe(values[1], wq_rpem.FNLrpe);
                    wq_rpem.FNDrpe = Utilities.ParseFltSafe(values[2], wq_rpem.FNDrpe);
                    wq_rpem.FNIrpe = Utilities.ParseFltSafe(values[3], wq_rpem.FNIrpe);

                    // The non-respired group here comes from the epiphyte non_respiration_loss
                    // section in JSON.
                    wq_rpem.FNRLrpe = Utilities.ParseFltSafe(values[4], wq_rpem.FNRLrpe);
                    wq_rpem.FNLLrpe = Utilities.ParseFltSafe(values[5], wq_rpem.FNLLrpe);
                    wq_rpem.FNDLrpe = Utilities.ParseFltSafe(values[6], wq_rpem.FNDLrpe);
                    wq_rpem.FNILrpe = Utilities.ParseFltSafe(values[7], wq_rpem.FNILrpe);
                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C24: four detritus nitrogen fractions ending with ammonia.
        /// </summary>
        static public void ReadCard_C24(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Four values are required, indexes 0 to 3.
            if (ret > 3)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // QA_Check expects these four to total 1.0.
                    wq_rpem.FNRLrpd = Utilities.ParseFltSafe(values[0], wq_rpem.FNRLrpd);
                    wq_rpem.FNLLrpd = Utilities.ParseFltSafe(values[1], wq_rpem.FNLLrpd);
                    wq_rpem.FNDLrpd = Utilities.ParseFltSafe(values[2], wq_rpem.FNDLrpd);
                    wq_rpem.FNILrpd = Utilities.ParseFltSafe(values[3], wq_rpem.FNILrpd);
                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C25: the three fractions splitting root-generated refractory particulate
        /// organic matter among sediment G-classes 1 to 3.
        /// </summary>
        static public void ReadCard_C25(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Three values are required. QA_Check warns unless they total 1.0, as 0.65, 0.2 and
            // 0.15 do.
            if (ret > 2)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    wq_rpem.FRPRRPG1 = Utilities.ParseFltSafe(values[0], wq_rpem.FRPRRPG1);
                    wq_rpem.FRPRRPG2 = Utilities.ParseFltSafe(values[1], wq_rpem.FRPRRPG2);
                    wq_rpem.FRPRRPG3 = Utilities.ParseFltSafe(values[2], wq_rpem.FRPRRPG3);
                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C26: six integer output controls, the spatial output switch and frequency,
        /// the time series switch and frequency, the number of time series locations, and the
        /// number of water column writes per RPEM write.
        /// </summary>
        static public void ReadCard_C26(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // Six values are required, indexes 0 to 5.
            if (ret > 5)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    wq_rpem.ISRPEMSPAC = Utilities.ParseInt(values[0], wq_rpem.ISRPEMSPAC);
                    wq_rpem.ISRPEMSPFR = Utilities.ParseInt(values[1], wq_rpem.ISRPEMSPFR);
                    wq_rpem.ISRPEMTIME = Utilities.ParseInt(values[2], wq_rpem.ISRPEMTIME);
                    wq_rpem.ISRPEMTIFR = Utilities.ParseInt(values[3], wq_rpem.ISRPEMTIFR);
                    // ISRPEMTILC set here sizes the location arrays in ReadCard_C27 and decides
                    // how many location lines WriteToFile emits, so C26 has to be read before C27.
                    wq_rpem.ISRPEMTILC = Utilities.ParseInt(values[4], wq_rpem.ISRPEMTILC);
                    wq_rpem.NRPEMEE = Utilities.ParseInt(values[5], wq_rpem.NRPEMEE);
                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads card C27: the time series output cells as I, J pairs, one pair per line, storing
        /// them in arrays of length ISRPEMTILC that replace any earlier ones.
        /// </summary>
        static public void ReadCard_C27(ref WaterQualityModule wq, StreamReader fi, string CardNo, IODiagnostic diag)
        {
            string[] values;
            string comment = "";
            int err = 0;
            string line = "";
            do
            {
                line = fi.ReadLine();
            } while ((!fi.EndOfStream) && (line.StartsWith("C") || line.StartsWith("E") || line.StartsWith("!")
                || line.StartsWith("*") || line.StartsWith("$") || line.StartsWith("#")));

            int ret = InputUtilities.ParseDataLine(line, out values, out comment);

            // The first data line must carry at least two values; later lines are not checked this
            // way.
            if (ret > 1)
            {
                try
                {
                    RPEMModule wq_rpem = wq.RPEM;
                    // Both arrays are recreated, so earlier locations are discarded. A negative
                    // ISRPEMTILC makes the allocation throw, which the catch logs; zero gives
                    // empty arrays and skips the loop.
                    wq_rpem.IRPEMTS = new int[wq_rpem.ISRPEMTILC];
                    wq_rpem.JRPEMTS = new int[wq_rpem.ISRPEMTILC];
                    // The first pass uses the line already parsed above. Each later pass reads the
                    // next line directly, without the comment skipping used for the first one, so
                    // location lines must follow each other with nothing in between.
                    for (int i = 0; i < wq_rpem.ISRPEMTILC; i++)
                    {
                        // At end of stream no new line is read, so values still holds the previous
                        // line and its pair is copied into the remaining slots. With ISRPEMTILC 3
                        // and only two location lines at the end of the file, slot 2 repeats slot
                        // 1.
                        if (i > 0 && !fi.EndOfStream)
                            InputUtilities.ParseDataLine(fi.ReadLine(), out values, out comment);
                        // A line with a single value throws on index 1; the catch logs the card,
                        // and slots not yet filled stay at zero.
                        wq_rpem.IRPEMTS[i] = Utilities.ParseInt(values[0], wq_rpem.IRPEMTS[i]);
                        wq_rpem.JRPEMTS[i] = Utilities.ParseInt(values[1], wq_rpem.JRPEMTS[i]);
                    }
                }
                catch
                {
                    err++;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (err == 0) AddToCheckin(CardNo);
        }

        #region  --- Reading and Writting input
        /// <summary>
        /// Opens the card file, reads it line by line and hands each card title line to its
        /// ReadCard method, which consumes that card's comment lines and data line from the same
        /// reader. Lines matching no card are ignored, so blank lines, banners and other text have
        /// no effect.
        /// </summary>
        static public void ReadFromFile(Model mode, string strWorkPath, string fileName, IODiagnostic diag)
        {
            WaterQualityModule wq = mode.WQModule;
            RPEMModule wq_rpem = wq.RPEM;
            // When a diagnostic object is supplied, its working file is set to "wqrpem.inp"
            // whatever fileName holds.
            if (diag != null) diag.WorkingFile = "wqrpem.inp";

            string fullName = Path.Combine(strWorkPath, fileName);
            // A missing file prints an error and returns without throwing, leaving all RPEM values
            // as they were.
            if (!File.Exists(fullName))
            {
                Console.WriteLine("Error: File {0} does not exist!", fileName);
                return;
            }
            else
            {
                Console.WriteLine("Reading " + fileName);
            }
            string line = "";
            try
            {
                // FileShare.ReadWrite lets the file be opened even while another process has it
                // open for writing; both the stream and the reader are disposed at the end of the
                // using blocks.
                using (FileStream FS = new FileStream(fullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (StreamReader fi = new StreamReader(FS))
                {
                    // Each pass reads one line; the card readers called from here advance the same
                    // reader further, so the next pass resumes after the card's data line.
                    while (!fi.EndOfStream)
                    {
                        line = fi.ReadLine();

                        // A line beginning "--" causes the following line to be read and discarded
                        // too, so two lines are skipped in total.
                        if (line.StartsWith("--"))
                        {
                            line = fi.ReadLine();
                            continue;
                        }

                        // The trailing space in each prefix keeps "C1 " from matching titles such
                        // as "C10 " or "C12 ". A header block begins with a title like "C1 Options
                        // And Initial Conditions", which triggers the branch; the card reader then
                        // skips the remaining C lines, including the column name line, before
                        // parsing the data.
                        if (line.StartsWith("C1 "))
                            ReadCard_C01(ref wq, fi, "C1", diag);
                        else if (line.StartsWith("C2 "))
                            ReadCard_C02(ref wq, fi, "C2", diag);
                        else if (line.StartsWith("C3 "))
                            ReadCard_C03(ref wq, fi, "C3", diag);
                        else if (line.StartsWith("C4 "))
                            ReadCard_C04(ref wq, fi, "C4", diag);
                        else if (line.StartsWith("C5 "))
                            ReadCard_C05(ref wq, fi, "C5", diag);
                        else if (line.StartsWith("C6 "))
                            ReadCard_C06(ref wq, fi, "C6", diag);
                        else if (line.StartsWith("C7 "))
                            ReadCard_C07(ref wq, fi, "C7", diag);
                        else if (line.StartsWith("C8 "))
                            ReadCard_C08(ref wq, fi, "C8", diag);
                        else if (line.StartsWith("C9 "))
                            ReadCard_C09(ref wq, fi, "C9", diag);
                        else if (line.StartsWith("C10 "))
                            ReadCard_C10(ref wq, fi, "C10", diag);
                        else if (line.StartsWith("C11 "))
                            ReadCard_C11(ref wq, fi, "C11", diag);
                        else if (line.StartsWith("C12 "))
                            ReadCard_C12(ref wq, fi, "C12", diag);
                        else if (line.StartsWith("C13 "))
                            ReadCard_C13(ref wq, fi, "C13", diag);
                        else if (line.StartsWith("C14 "))
                            ReadCard_C14(ref wq, fi, "C14", diag);
                        else if (line.StartsWith("C15 "))
                            ReadCard_C15(ref wq, fi, "C15", diag);
                        else if (line.StartsWith("C16 "))
                            ReadCard_C16(ref wq, fi, "C16", diag);
                        else if (line.StartsWith("C17 "))
                            ReadCard_C17(ref wq, fi, "C17", diag);
                        else if (line.StartsWith("C18 "))
                            ReadCard_C18(ref wq, fi, "C18", diag);
                        else if (line.StartsWith("C19 "))
                            ReadCard_C19(ref wq, fi, "C19", diag);
                        else if (line.StartsWith("C20 "))
                            ReadCard_C20(ref wq, fi, "C20", diag);
                        else if (line.StartsWith("C21 "))
                            ReadCard_C21(ref wq, fi, "C21", diag);
                        else if (line.StartsWith("C22"))
                            ReadCard_C22(ref wq, fi, "C22", diag);
                        else if (line.StartsWith("C23 "))
                            ReadCard_C23(ref wq, fi, "C23", diag);
                        else if (line.StartsWith("C24 "))
                            ReadCard_C24(ref wq, fi, "C24", diag);
                        else if (line.StartsWith("C25 "))
                            ReadCard_C25(ref wq, fi, "C25", diag);
                        else if (line.StartsWith("C26 "))
                            ReadCard_C26(ref wq, fi, "C26", diag);
                        else if (line.StartsWith("C27 "))
                            ReadCard_C27(ref wq, fi, "C27", diag);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions outside the per-card catch blocks, such as an I/O error while
                // opening, are reported through ShowReadWriteFileError instead of being rethrown;
                // values parsed before the failure remain.
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        /// <summary>
        /// Prints console warnings for RPEM settings that contradict each other: temperature ranges
        /// whose upper limit is below the lower one, and fraction groups that do not add up to 1.
        /// It changes no values.
        /// </summary>
        public static void QA_Check(Model model)
        {
            Single temp;
            WaterQualityModule wq = model.WQModule;
            // An ISRPEM of 1 or more enables the checks; with 0 or less nothing is examined.
            if (wq.ISRPEM >= 1)
            {
                // Each temperature check compares a range's upper limit with its lower one; equal
                // limits pass.
                if (wq.RPEM.TR2RPE < wq.RPEM.TR1RPE)
                    Console.WriteLine("Warning: Temperature Effects: Upper Limit < Lower Limit for Epiphyte Respiration.");
                if (wq.RPEM.TP2RPE < wq.RPEM.TP1RPE)
                    Console.WriteLine("Warning: Temperature Effects: Upper Limit < Lower Limit for Epiphyte Growth.");
                if (wq.RPEM.TR2RPS < wq.RPEM.TR1RPS)
                    Console.WriteLine("Warning: Temperature Effects: Upper Limit < Lower Limit for Shoot Respiration.");
                if (wq.RPEM.TR2RPR < wq.RPEM.TR1RPR)
                    Console.WriteLine("Warning: Temperature Effects: Upper Limit < Lower Limit for Root Respiration.");
                if (wq.RPEM.TP2RPS < wq.RPEM.TP1RPS)
                    Console.WriteLine("Warning: Temperature Effects: Upper Limit < Lower Limit for Shoot Growth.");

                // Fractions are summed in single precision and accepted between 0.9999 and 1.0001,
                // so 0.33, 0.33 and 0.34 pass, while 0.3, 0.3 and 0.3, summing to 0.9, print a
                // warning.
                temp = wq.RPEM.FCRrps + wq.RPEM.FCLrps + wq.RPEM.FCDrps;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C13  ERROR!  Sum of FCRrps + FCLrps + FCDrps should = 1.0");
                temp = wq.RPEM.FCRLrps + wq.RPEM.FCLLrps + wq.RPEM.FCDLrps;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C13  ERROR!  Sum of FCRLrps + FCLLrps + FCDLrps should = 1.0");
                temp = wq.RPEM.FCRrpr + wq.RPEM.FCLrpr + wq.RPEM.FCDrpr;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C14  ERROR!  Sum of FCRrpr + FCLrpr + FCDrpr should = 1.0");
                temp = wq.RPEM.FCRLrpr + wq.RPEM.FCLLrpr + wq.RPEM.FCDLrpr;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C14  ERROR!  Sum of FCRLrpr + FCLLrpr + FCDLrpr should = 1.0");
                temp = wq.RPEM.FCRrpe + wq.RPEM.FCLrpe + wq.RPEM.FCDrpe;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C15  ERROR!  Sum of FCRrpe + FCLrpe + FCDrpe should = 1.0");
                temp = wq.RPEM.FCRLrpe + wq.RPEM.FCLLrpe + wq.RPEM.FCDLrpe;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C15  ERROR!  Sum of FCRLrpe + FCLLrpe + FCDLrpe should = 1.0");
                temp = wq.RPEM.FCRLrpd + wq.RPEM.FCLLrpd + wq.RPEM.FCDLrpd;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C16  ERROR!  Sum of FCRLrpd + FCLLrpd + FCDLrpd should = 1.0");
                // Phosphorus and nitrogen groups have four members, the fourth being the inorganic
                // form, and use the same tolerance.
                temp = wq.RPEM.FPRrps + wq.RPEM.FPLrps + wq.RPEM.FPDrps + wq.RPEM.FPIrps;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C17  ERROR!  Sum of FPRrps + FPLrps + FPDrps + FPIrps should = 1.0");
                temp = wq.RPEM.FPRLrps + wq.RPEM.FPLLrps + wq.RPEM.FPDLrps + wq.RPEM.FPILrps;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C17  ERROR!  Sum of FPRLrps + FPLLrps + FPDLrps + FPILrps should = 1.0");
                temp = wq.RPEM.FPRrpr + wq.RPEM.FPLrpr + wq.RPEM.FPDrpr + wq.RPEM.FPIrpr;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C18  ERROR!  Sum of FPRrpr + FPLrpr + FPDrpr + FPIrpr should = 1.0");
                temp = wq.RPEM.FPRLrpr + wq.RPEM.FPLLrpr + wq.RPEM.FPDLrpr + wq.RPEM.FPILrpr;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C18  ERROR!  Sum of FPRLrpr + FPLLrpr + FPDLrpr + FPILrpr should = 1.0");
                temp = wq.RPEM.FPRLrpr + wq.RPEM.FPLLrpr + wq.RPEM.FPDLrpr + wq.RPEM.FPILrpr;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C18  ERROR!  Sum of FPRLrpr + FPLLrpr + FPDLrpr + FPILrpr should = 1.0");
                temp = wq.RPEM.FPRrpe + wq.RPEM.FPLrpe + wq.RPEM.FPDrpe + wq.RPEM.FPIrpe;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C19  ERROR!  Sum of FPRrpe + FPLrpe + FPDrpe + FPIrpe should = 1.0");
                temp = wq.RPEM.FPRLrpe + wq.RPEM.FPLLrpe + wq.RPEM.FPDLrpe + wq.RPEM.FPILrpe;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C19  ERROR!  Sum of FPRLrpe + FPLLrpe + FPDLrpe + FPILrpe should = 1.0");
                temp = wq.RPEM.FPRLrpd + wq.RPEM.FPLLrpd + wq.RPEM.FPDLrpd + wq.RPEM.FPILrpd;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C20  ERROR!  Sum of FPRLrpd + FPLLrpd + FPDLrpd + FPILrpd should = 1.0");
                temp = wq.RPEM.FNRrps + wq.RPEM.FNLrps + wq.RPEM.FNDrps + wq.RPEM.FNIrps;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C21  ERROR!  Sum of FNRrps + FNLrps + FNDrps + FNIrps should = 1.0");
                temp = wq.RPEM.FNRLrps + wq.RPEM.FNLLrps + wq.RPEM.FNDLrps + wq.RPEM.FNILrps;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C21  ERROR!  Sum of FNRLrps + FNLLrps + FNDLrps + FNILrps should = 1.0");
                temp = wq.RPEM.FNRrpr + wq.RPEM.FNLrpr + wq.RPEM.FNDrpr + wq.RPEM.FNIrpr;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C22  ERROR!  Sum of FNRrpr + FNLrpr + FNDrpr + FNIrpr should = 1.0");
                temp = wq.RPEM.FNRLrpr + wq.RPEM.FNLLrpr + wq.RPEM.FNDLrpr + wq.RPEM.FNILrpr;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C22  ERROR!  Sum of FNRLrpr + FNLLrpr + FNDLrpr + FNILrpr should = 1.0");
                temp = wq.RPEM.FNRrpe + wq.RPEM.FNLrpe + wq.RPEM.FNDrpe + wq.RPEM.FNIrpe;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C23  ERROR!  Sum of FNRrpe + FNLrpe + FNDrpe + FNIrpe should = 1.0");
                temp = wq.RPEM.FNRLrpe + wq.RPEM.FNLLrpe + wq.RPEM.FNDLrpe + wq.RPEM.FNILrpe;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C23  ERROR!  Sum of FNRLrpe + FNLLrpe + FNDLrpe + FNILrpe should = 1.0");
                temp = wq.RPEM.FNRLrpd + wq.RPEM.FNLLrpd + wq.RPEM.FNDLrpd + wq.RPEM.FNILrpd;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C24  ERROR!  Sum of FNRLrpd + FNLLrpd + FNDLrpd + FNILrpd should = 1.0");
                // The last check covers the three sediment G-class fractions read from C25.
                temp = wq.RPEM.FRPRRPG1 + wq.RPEM.FRPRRPG2 + wq.RPEM.FRPRRPG3;
                if ((temp < 0.9999) || (temp > 1.0001))
                    Console.WriteLine("Warning: C25  ERROR!  Sum of FRPRRPG1 + FRPRRPG2 + FRPRRPG3 should = 1.0");
            }
        }

        /// <summary>
        /// Fills per-cell starting biomass for shoots, roots, epiphytes and detritus according to
        /// ICOption. Option 0 applies the constant values to RPEM cells shallow enough, 1 reads a
        /// cold start file of I, J rows, and 2 reads a hot start file keyed by cell number; options
        /// 1 and 2 also rebuild IRPEM and nRPEMCells from the rows they accept. Other option values
        /// do nothing.
        /// </summary>
        static public void ReadFromICFile(Model model, RPEMModule rpem, string strWorkPath, string fileName, int ICOption)
        {
            WaterQualityModule wq = model.WQModule;
            if (ICOption == 0)
            {
                // Option 0 reads no file; it relies on nRPEMCells and IRPEM already being set, and
                // IRPEM holds zero-based IDs, hence the plus one in the lookup.
                for (int n = 0; n < rpem.nRPEMCells; n++)
                {
                    Cell cell = model.Grid.Cell(rpem.IRPEM[n] + 1);
                    // Only cells whose depth is at or below HRPEMIC get the constants. With
                    // HRPEMIC 3, a cell 2.5 deep gets RPSO, RPRO, RPEO and RPDO, while a cell 4.0
                    // deep keeps its previous values.
                    if (cell.Depth <= rpem.HRPEMIC)
                    {
                        // Stores cell.ID - 1, the same zero-based form used as the array index in
                        // the four assignments below.
                        rpem.IRPEM[n] = cell.ID - 1;
                        // The biomass arrays are indexed by zero-based cell ID, not by position in
                        // IRPEM.
                        rpem.RP_Shoot[cell.ID - 1] = rpem.RPSO;
                        rpem.RP_Root[cell.ID - 1] = rpem.RPRO;
                        rpem.RP_Epiphyte[cell.ID - 1] = rpem.RPEO;
                        rpem.RP_Detritus[cell.ID - 1] = rpem.RPDO;
                    }
                }
            }
            else if (ICOption == 1)
            {
                // The requested name is tried first, then "wqrpemsic.inp", then "rpemsic.inp" in
                // the same folder; only when none exists does the method print an error and
                // return.
                string fullName = Path.Combine(strWorkPath, fileName);
                if (!File.Exists(fullName))
                {
                    fullName = Path.Combine(strWorkPath, "wqrpemsic.inp");
                    if (!File.Exists(fullName))
                    {
                        fullName = Path.Combine(strWorkPath, "rpemsic.inp");
                        if (!File.Exists(fullName))
                        {
                            Console.WriteLine("Error: File {0} does not exist!", fileName);
                            return;
                        }
                    }
                }

                // The message names fileName even when one of the fallback files was opened.
                Console.WriteLine("Reading " + fileName);
                string line = "";

                try
                {
                    // Disposing the reader also closes the FileStream created inline.
                    using (var fi = new StreamReader(new FileStream(fullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        //skip any non data lines
                        rpem.nRPEMCells = 0;
                        // Finds the first data line, skipping blank lines and lines whose first
                        // character is in Utilities.Comments. An empty file makes ReadLine return
                        // null, so Trim throws and the catch below reports it.
                        do
                        {
                            line = fi.ReadLine().Trim();
                        } while (!fi.EndOfStream && (string.IsNullOrEmpty(line) || Utilities.Comments.Contains(line[0])));

                        // cIdx counts accepted rows and is also the next free slot in IRPEM.
                        int ret = 0;
                        int cIdx = 0;
                        string[] values;
                        string comment;

                        //first data line holds total count of records following
                        values = line.Split(SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        ret = values.Length;
                        // Only a line with exactly one value is taken as the row count. A first
                        // line with more values is neither counted nor stored as a row, and
                        // nRPEMCells stays at the 0 set above until the check after the loop.
                        if (values != null && values.Length == 1)
                        {
                            ret = rpem.nRPEMCells = Utilities.ParseInt(values[0], rpem.nRPEMCells);
                        }

                        // then read the IJCT, etc., until nRPEM read
                        while (!fi.EndOfStream && !string.IsNullOrWhiteSpace(line))
                        {
                            //get next line, skip comments or blank lines, checks count of
                            // values to find a valid data file.
                            ret = InputUtilities.ReadDataLine(fi, out values, out comment);
                            // line is not reassigned inside this loop, so the loop runs until end
                            // of stream. Each row must carry six fields, I, J and four biomasses;
                            // a shorter row throws past the end of values and the catch ends the
                            // whole read.
                            if (values != null && values.Length >= 1)
                            {
                                //find the Cell index from I/J
                                Cell cell = model.Grid.Cell(Utilities.ParseInt(values[0], 0), Utilities.ParseInt(values[1], 0));
                                // Rows whose I, J match no grid cell are skipped without advancing
                                // cIdx, so they leave no gap in IRPEM.
                                if (cell != null)
                                {
                                    //map index to cell index ID from I/J values
                                    rpem.IRPEM[cIdx] = cell.ID - 1;

                                    //with valid mapping, parse the remaining values
                                    rpem.RP_Shoot[cell.ID - 1] = Utilities.ParseFltSafe(values[2], rpem.RP_Shoot[cell.ID - 1]);
                                    // IRPEM must already have room for every accepted row, as
                                    // nothing here resizes it.
                                    rpem.RP_Root[cell.ID - 1] = Utilities.ParseFltSafe(values[3], rpem.RP_Root[cell.ID - 1]);
                                    rpem.RP_Epiphyte[cell.ID - 1] = Utilities.ParseFltSafe(values[4], rpem.RP_Epiphyte[cell.ID - 1]);
                                    rpem.RP_Detritus[cell.ID - 1] = Utilities.ParseFltSafe(values[5], rpem.RP_Detritus[cell.ID - 1]);
                                    // cIdx advances only for rows that mapped to a cell.
                                    cIdx++;
                                }
                            }
                        }
                        // When the declared count differs from the rows found, the count is
                        // replaced. A header of 10 with 8 valid rows prints the warning and leaves
                        // nRPEMCells at 8; a first line with several values leads here too, since
                        // the declared count is then 0.
                        if (rpem.nRPEMCells != cIdx)
                        {
                            Console.WriteLine("Warning: Number of specified RPEM cells (" + rpem.nRPEMCells + ") does not match the number of valid entries (" + cIdx + ").  Resetting to number of valid entries.");
                            rpem.nRPEMCells = cIdx;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Rows stored before a failure keep their values, and the count check above is
                    // not reached.
                    CommonLib.ShowReadWriteFileError(fileName, ex);
                }
            }
            else if (ICOption == 2) // rpemrst.inp - from a hot start file
            {
                // Option 2 tries fileName, then "wqrpemrst.inp", then "rpemrst.inp".
                string fullName = Path.Combine(strWorkPath, fileName);
                if (!File.Exists(fullName))
                {
                    fullName = Path.Combine(strWorkPath, "wqrpemrst.inp");
                    if (!File.Exists(fullName))
                    {

                        fullName = Path.Combine(strWorkPath, "rpemrst.inp");
                        if (!File.Exists(fullName))
                        {
                            Console.WriteLine("Error: File {0} does not exist!", fileName);
                            return;
                        }
                    }
                }

                Console.WriteLine("Reading " + fileName);
                string line = "";

                try
                {
                    using (var fi = new StreamReader(new FileStream(fullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        //skip any non data lines
                        rpem.nRPEMCells = 0;
                        // Blank and comment lines before the first data line are skipped the same
                        // way as for option 1.
                        do
                        {
                            line = fi.ReadLine().Trim();
                        } while (!fi.EndOfStream && (string.IsNullOrEmpty(line) || Utilities.Comments.Contains(line[0])));

                        int ret = 0;
                        int cIdx = 0;
                        string[] values;
                        string comment;

                        //first data line holds the time, which is not used
                        values = line.Split(SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        ret = values.Length;
                        // The first data line is a time value, the TBEGIN line that WriteToICFile
                        // writes for INITRPEM 2; it is parsed into a local and then dropped.
                        if (values != null && values.Length == 1)
                        {
                            Single timeSkip = Utilities.ParseFltSafe(values[0], 0);
                        }

                        // then check the CellID, RP shoot/root/epiphyte/detritus values
                        while (!fi.EndOfStream && !string.IsNullOrWhiteSpace(line))
                        {
                            //get next line, skip comments or blank lines, checks count of
                            // values to find a valid data file.
                            ret = InputUtilities.ReadDataLine(fi, out values, out comment);
                            // Each row needs five fields, cell number and four biomasses; the
                            // check here guarantees only two, so a shorter row throws into the
                            // catch.
                            if (values != null && values.Length > 1)
                            {
                                // Subtracting one undoes the plus one WriteToICFile adds to
                                // cell.ID: 58 written for ID 57 becomes lookup key 57.
                                Cell cell = model.Grid.Cell(Utilities.ParseInt(values[0], 0) - 1);
                                if (cell != null)
                                {
                                    //map index to cell index ID
                                    rpem.IRPEM[cIdx] = cell.ID - 1;

                                    //with valid mapping, parse the remaining values
                                    rpem.RP_Shoot[cell.ID - 1] = Utilities.ParseFltSafe(values[1], rpem.RP_Shoot[cell.ID - 1]);
                                    rpem.RP_Root[cell.ID - 1] = Utilities.ParseFltSafe(values[2], rpem.RP_Root[cell.ID - 1]);
                                    rpem.RP_Epiphyte[cell.ID - 1] = Utilities.ParseFltSafe(values[3], rpem.RP_Epiphyte[cell.ID - 1]);
                                    rpem.RP_Detritus[cell.ID - 1] = Utilities.ParseFltSafe(values[4], rpem.RP_Detritus[cell.ID - 1]);
                                    // As with option 1, only rows that mapped to a cell advance
                                    // the index.
                                    cIdx++;
                                }
                            }
                        }
                        //rebase to total record count
                        rpem.nRPEMCells = cIdx;
                    }
                }
                catch (Exception ex)
                {
                    // Rows stored before a failure keep their values; the count assignment above
                    // is not reached.
                    CommonLib.ShowReadWriteFileError(fileName, ex);
                }
            }
        }

        /// <summary>
        /// Writes the per-cell initial condition file that matches INITRPEM: 1 writes the cold
        /// start layout of I, J and four biomasses read by ReadFromICFile option 1, and 2 writes
        /// the hot start layout of a time line and cell numbers read by option 2. For INITRPEM 0 or
        /// any other value the file is still created but left empty.
        /// </summary>
        static public void WriteToICFile(Model model, string strPath, string fileName, InputFormat fileFormat = InputFormat.EEMS10)
        {
            WaterQualityModule wq = model.WQModule;
            RPEMModule wq_rpem = wq.RPEM;
            int n_lines = 0;
            try
            {
                // The file name is lower-cased before being joined to strPath; an existing file of
                // that name is overwritten.
                using (StreamWriter fo = new StreamWriter(Path.Combine(strPath, fileName.ToLower())))
                {
                    if (wq_rpem.INITRPEM != 0)
                    {
                        if (wq_rpem.INITRPEM == 1) // spatially varying initial conditions for cold start from rpemsic.inp
                        {
                            // EEMS85 selects a shorter banner; any other format writes the file
                            // name, version and project title. Every banner line begins with C.
                            if (fileFormat == InputFormat.EEMS85)
                            {
                                fo.WriteLine("C ** WQ RPEM Initial Conditions File, " + model.ProjectTitle);
                                fo.WriteLine("C **    Spatially varying initial conditions for rooted plants and epiphytes.");
                                fo.WriteLine("C **    Units:   gm Carbon/ m^2");
                                fo.WriteLine("C ** First data line NDATA - number of cells having rooted plants");
                                fo.WriteLine("C **    followed by NDATA lines of form:");
                                fo.WriteLine("C ** I   J   RPS (SHOOTS)  RPR (ROOTS)  RPE (EPIPHYTES)  RPD (DETRITUS)");
                            }
                            else
                            {
                                fo.WriteLine("C  {0} - WQ RPEM INITIAL CONDITIONS FILE - Version: {1}", fileName, EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version);
                                fo.WriteLine("C  Project: " + model.ProjectTitle);
                                fo.WriteLine("C **    Spatially varying initial conditions for rooted plants and epiphytes.");
                                fo.WriteLine("C **    Units:   mg Carbon/m^2");
                                fo.WriteLine("C ** First data line NDATA - number of cells having rooted plants");
                                fo.WriteLine("C **    followed by NDATA lines of form:");
                                fo.WriteLine("C ** I   J   RPS (SHOOTS)  RPR (ROOTS)  RPE (EPIPHYTES)  RPD (DETRITUS)");

                            }
                            // The count line is nRPEMCells with a width of 5. Rows whose cell
                            // lookup fails are skipped below without changing it, in which case
                            // ReadFromICFile warns and sets the count to the rows it finds.
                            fo.WriteLine(" {0,5:D}", wq_rpem.nRPEMCells);
                            n_lines = 0;

                            for (int n = 0; n < wq_rpem.nRPEMCells; n++)
                            {
                                // IRPEM holds zero-based IDs; the lookup adds one, and the biomass
                                // arrays are indexed with the stored value directly.
                                Cell cell = model.Grid.Cell(wq_rpem.IRPEM[n] + 1);
                                if (cell != null)
                                {
                                    // Col and Row are written as integers in widths 5 and 4, then
                                    // the four biomasses in general format with widths 13, 12, 16
                                    // and 14 to sit under the banner's column titles.
                                    fo.WriteLine(" {0,5:D} {1,4:D} {2,13:G} {3,12:G} {4,16:G} {5,14:G}",
                                                  cell.Col, cell.Row, wq_rpem.RP_Shoot[wq_rpem.IRPEM[n]], wq_rpem.RP_Root[wq_rpem.IRPEM[n]],
                                                  wq_rpem.RP_Epiphyte[wq_rpem.IRPEM[n]], wq_rpem.RP_Detritus[wq_rpem.IRPEM[n]]);
                                    n_lines++;
                                }
                            }
                        }
                        else if (wq_rpem.INITRPEM == 2)
                        {
                            // The hot start file begins with the model start time, which
                            // ReadFromICFile option 2 reads and then drops.
                            fo.WriteLine(model.Timing.TBEGIN);
                            for (int n = 0; n < wq_rpem.nRPEMCells; n++)
                            {
                                Cell cell = model.Grid.Cell(wq_rpem.IRPEM[n] + 1);
                                if (cell != null)
                                {
                                    // Writes cell.ID plus one, which option 2 turns back into a
                                    // lookup key by subtracting one.
                                    fo.WriteLine(" {0,4:D} {1,12:G} {2,12:G} {3,12:G} {4,12:G}", cell.ID + 1, wq_rpem.RP_Shoot[wq_rpem.IRPEM[n]], wq_rpem.RP_Root[wq_rpem.IRPEM[n]], wq_rpem.RP_Epiphyte[wq_rpem.IRPEM[n]], wq_rpem.RP_Detritus[wq_rpem.IRPEM[n]]);
                                    n_lines++;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure leaves whatever was written so far and reports through
                // ShowReadWriteFileError.
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        /// <summary>
        /// Builds the C0 banner: a rule, the file title, a generator line carrying the model's EE
        /// version and the run title indented by four spaces. WriteToFile writes it first;
        /// ReadFromFile has no C0 branch, so none of it is parsed back.
        /// </summary>
        static public void CardHeader_C0(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("");
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C    FILE RPEM.INP - EFDC+ ROOTED PLANT AND EPIPHYTE MODEL\r\n");
            sb.Append("C\r\n");
            sb.Append("C ****************************************************************************\r\n");
            sb.Append("C0\r\n");
            sb.Append("C   Generated by EFDC+ Explorer:  " + model.EEVersion);
            sb.Append("C\r\n");
            sb.Append("C0  Character Identifier For This Input File  (A80)\r\n");
            // The run title line starts with spaces, so ReadFromFile's prefix checks never match
            // it.
            sb.Append("    " + model.RunTitle + "\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the comment block for C1. The line "C1 Options And Initial Conditions" is what
        /// ReadFromFile matches to call ReadCard_C01; every other line also starts with C and is
        /// skipped by the card reader. The final line names the eleven columns in the order
        /// WriteToFile writes them.
        /// </summary>
        static public void CardHeader_C1(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C1 Options And Initial Conditions\r\n");
            sb.Append("C\r\n");
            sb.Append("C    INITRPEM = 0 constant initial conditions for cold start\r\n");
            sb.Append("C               1 spatially varying initial conditions for cold start from wqrpemsic.inp\r\n");
            sb.Append("C               2 hot start initial conditions from wqrpemrst.inp\r\n");
            sb.Append("C    IRPEMWC  = 0 link RPEM nutrient processes to the water column nutrients\r\n");
            sb.Append("C               1 bypass the RPEM-water column nutrient linkage\r\n");
            sb.Append("C    IRPEMSD  = 0 link RPEM nutrient processes to the sediment diagenesis nutrients (Only for IWQBEN=1)\r\n");
            sb.Append("C               1 bypass the RPEM-sediment diagenesis nutrient linkage\r\n");
            sb.Append("C\r\n");
            sb.Append("C    HRPEMIC  = depth below which rooted plants cannot grow      (initrpem = 0)\r\n");
            sb.Append("C    RPSO     = initial shoot carbom biomass (gm carbon/m^2)    (initrpem = 0)\r\n");
            sb.Append("C    RPRO     = initial root carbom biomass (gm carbon/m^2)     (initrpem = 0)\r\n");
            sb.Append("C    RPEO     = initial epiphyte carbom biomass (gm carbon/m^2) (initrpem = 0)\r\n");
            sb.Append("C    RPDO     = initial detritus carbom biomass (gm carbon/m^2) (initrpem = 0)\r\n");
            sb.Append("C SMNH4 = Constant bed porewater ammonia concentration (g/m^3)     (Only used if Sediment Diagenesis not simulated)\r\n");
            sb.Append("C SMNO3 = Constant bed porewater nitrate concentration (g/m^3)     (Only used if Sediment Diagenesis not simulated)\r\n");
            sb.Append("C SMPO4 = Constant bed porewater phosphate concentration (g/m^3)   (Only used if Sediment Diagenesis not simulated)\r\n");
            sb.Append("C\r\n");
            sb.Append("C1 INITRPEM IRPEMWC IRPEMSD HRPEMIC    RPSO    RPRO    RPEO    RPDO   SMNH4   SMNO3   SMPO4\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C2 block listing the eight ratios, a line of sample values and the column
        /// name line; the sample line begins with C and is therefore never read as data.
        /// </summary>
        static public void CardHeader_C2(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C2 Stoichiometric Ratios\r\n");
            sb.Append("C\r\n");
            sb.Append("C    RPSOC = plant shoot oxygen to carbon ratio (g O2 per g C)\r\n");
            sb.Append("C    RPEOC = epiphyte oxygen to carbon ratio (g O2 per g C)\r\n");
            sb.Append("C    RPSNC = plant shoot nitrogen to carbon ratio (g P per g C)\r\n");
            sb.Append("C    RPRNC = plant root nitrogen to carbon ratio (g P per g C)\r\n");
            sb.Append("C    RPENC = epiphyte nitrogen to carbon ratio (g P per g C)\r\n");
            sb.Append("C    RPSPC = plant shoot phosphorus to carbon ratio (g P per g C)\r\n");
            sb.Append("C    RPRPC = plant root phosphorus to carbon ratio (g P per g C)\r\n");
            sb.Append("C    RPEPC = epiphyte phosphorus to carbon ratio (g P per g C)\r\n");
            sb.Append("C    2.67   2.67   0.167  0.167  0.167  0.007  0.007  0.007\r\n");
            sb.Append("C2    RPSOC   RPEOC   RPSNC   RPRNC   RPENC   RPSPC   RPRPC   RPEPC\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C3 block describing shoot growth, respiration, loss and light parameters,
        /// followed by a commented sample line and the eight column names.
        /// </summary>
        static public void CardHeader_C3(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C3 Plant Shoot Growth Respiration And Loss Parameters\r\n");
            sb.Append("C\r\n");
            sb.Append("C    PMRPS    = maximum growth rate under optimal conditions for plant shoots (day-1)\r\n");
            sb.Append("C    FPRPR    = fraction of production directly transferred to roots (0< FPGR <1)\r\n");
            sb.Append("C    RMRPS    = maximum respiration rate for shoots (day-1)\r\n");
            sb.Append("C    rLRPS    = non-respiration loss rate for plant shoots (day-1)\r\n");
            sb.Append("C    FRPSD    = fraction of non-respiration shoot loss to detritus (0< FRPSD <1)\r\n");
            sb.Append("C    rKHNPRPS = nitrogen preference half-saturation for plant shoots (mg N/L)\r\n");
            sb.Append("C    rKSH     = self-shading of shoots, m^2/g\r\n");
            sb.Append("C    rKHI     = half-saturation constant for irradiance, Langley/day\r\n");
            sb.Append("C    \r\n");
            sb.Append("C     0.1    0.5    0.02   0.01  0.9    0.01       0.0143\r\n");
            sb.Append("C3    PMRPS   FPRPR   RMRPS   rLRPS   FRPSD rKHNPRPS   rKSH    rKHI\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C4 block for root respiration, root loss and detritus loss rates, with a
        /// commented sample line.
        /// </summary>
        static public void CardHeader_C4(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("");
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C4 Plant Root Respiration And Loss Parameters And Detritus Loss Parameter\r\n");
            sb.Append("C\r\n");
            sb.Append("C    RMRPR = maximum respiration rate for plant roots (day-1)\r\n");
            sb.Append("C    rLRPR = non-respiration loss rate for plant roots (day-1)\r\n");
            sb.Append("C    rLRPD = loss rate for plant detritus at bottom of water column (day-1)\r\n");
            sb.Append("C     0.05    0.01   0.01\r\n");
            sb.Append("C4    RMRPR   rLRPR   rLRPD\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C5 block, listing the three transport modes for iJRPRS and the five rates and
        /// ratios that follow it.
        /// </summary>
        static public void CardHeader_C5(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C5 Root To Shoot Carbon Transport Options And Parameters\r\n");
            sb.Append("C\r\n");
            sb.Append("C    iJRPRS  = 0, constant transport rate\r\n");
            sb.Append("C              1, track observed ratio\r\n");
            sb.Append("C              2, light dependent\r\n");
            sb.Append("C    rJRPRSC = constant carbon transport positive from roots to shoots (g C m-2 day-1)\r\n");
            sb.Append("C    rKRPORS = root to shoot transfer rate to follow observed ratio (day-1)\r\n");
            sb.Append("C    ROSR    = observed ratio of shoot carbon to root carbon (dimensionless)\r\n");
            sb.Append("C    rKRPRS  = root to shoot transfer rate for light dependence (day-1)\r\n");
            sb.Append("C    rISSS   = half-saturation solar ratio at shoot surface (Langley/day)\r\n");
            sb.Append("C\r\n");
            sb.Append("C5   iJRPRS rJRPRSC rKRPORS    ROSR  rKRPRS   rISSS\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C6 block, giving the meaning of the epiphyte switch values 0 and 1 and of the
        /// four epiphyte rates.
        /// </summary>
        static public void CardHeader_C6(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C6 Epiphyte Growth Respiration And Loss Parameters\r\n");
            sb.Append("C\r\n");
            sb.Append("C    IRPEME   = 0 bypass epiphytes\r\n");
            sb.Append("C               1 simulate epiphytes growing on rooted plants\r\n");
            sb.Append("C    PMRPE    = maximum growth rate under optimal conditions for epiphytes (day-1)\r\n");
            sb.Append("C    RMRPE    = maximum respiration rate for epiphytes (day-1)\r\n");
            sb.Append("C    rLRPE    = non-respiration loss rate for epiphytes (day-1)\r\n");
            sb.Append("C    rKHNPRPE = nitrogen preference half-saturation for epiphytes (mg N/L)\r\n");
            sb.Append("C\r\n");
            sb.Append("C6   IRPEME   PMRPE   RMRPE   rLRPE rKHNPRPE\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C7 block for the six half-saturation constants, with a commented sample line.
        /// </summary>
        static public void CardHeader_C7(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C7 Nutrient Limitation Effects On Shoot And Epiphyte Growth\r\n");
            sb.Append("C\r\n");
            sb.Append("C    rKHNRPS = half-saturation constant for nitrogen uptake from water (g N m-3)\r\n");
            sb.Append("C    rKHNRPR = half-saturation constant for nitrogen uptake from bed (g N m-3)\r\n");
            sb.Append("C    rKHNRPE = half-saturation for epiphyte nitrogen uptake (g N m-3)\r\n");
            sb.Append("C    rKHPRPS = half-saturation constant for phosphorus uptake from water(g P m-3)\r\n");
            sb.Append("C    rKHPRPR = half-saturation constant for phosphorus uptake from bed (g P m-3)\r\n");
            sb.Append("C    rKHPRPE = half-saturation for epiphyte phosphorus uptake (g P m-3)\r\n");
            sb.Append("C    0.1       0.1     0.01     0.03      0.03    0.01\r\n");
            sb.Append("C7  rKHNRPS rKHNRPR rKHNRPE rKHPRPS rKHPRPR rKHPRPE\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C8 block for the growth temperature ranges. Unlike the other builders, it
        /// removes every "Â" character from the finished text before returning it.
        /// </summary>
        static public void CardHeader_C8(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C8 Temperature Effects On Shoot And Epiphyte Growth\r\n");
            sb.Append("C\r\n");
            sb.Append("C    TP1RPS = lower optimal temperature range for shoot production (°C)\r\n");
            sb.Append("C    TP2RPS = upper optimal temperature range for shoot production  (°C)\r\n");
            sb.Append("C    rKTP1RPS = effect of temperature below TM1RPS on shoot production (°C-2)\r\n");
            sb.Append("C    rKTP2RPS = effect of temperature above TM2RPS on shoot production (°C-2)\r\n");
            sb.Append("C    TP1RPE = lower optimal temperature range for epiphyte production (°C)\r\n");
            sb.Append("C    TP2RPE = upper optimal temperature range for epiphyte production (°C)\r\n");
            sb.Append("C    rKTP1RPE = effect of temperature below TM1RPS on epiphyte production (°C-2)\r\n");
            sb.Append("C    rKTP2RPE = effect of temperature above TM2RPS on epiphyte production (°C-2).\r\n");
            sb.Append("C \r\n");
            sb.Append("C8   TP1RPS  TP2RPS rKTP1RPS rKTP2RPS TP1RPE TP2RPE rKTP1RPE rKTP2RPE\r\n");
            header = sb.ToString().Replace("Â", "");
        }

        /// <summary>
        /// Builds the C9 block; HRPS and HOPT are labelled there as not used, although both are
        /// still read and written.
        /// </summary>
        static public void CardHeader_C9(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C9 Shoot And Epiphyte Light Limitation And Extinction Parameters\r\n");
            sb.Append("C\r\n");
            sb.Append("C    HRPS    = average height of shoots above bed (m)   (Not Used)\r\n");
            sb.Append("C    HOPT    = optimum water column depth for rooted plant growth (m)   (Not Used)\r\n");
            sb.Append("C    rKeRPE  = light extinction coefficient for epiphyte chlorophyll (m-1 per mg Chl m-2)\r\n");
            sb.Append("C    CChlRPE = carbon-to-chlorophyll ratio for epiphytes (g C per mg Chl).\r\n");
            sb.Append("C    rISSOM  = maximum value for optimum SSW for rooted plant growth (Langley/day).\r\n");
            sb.Append("C    rISSOEM = maximum value for optimum SSW for epiphyte growth (Langley/day).\r\n");
            sb.Append("C    0.30  0.5   0.02    0.05     100.0   100.0\r\n");
            sb.Append("C9     HRPS    HOPT  rKeRPE CChlRPE  rISSOM rISSOEM\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C10 block for the salinity toxicity switch and its two values.
        /// </summary>
        static public void CardHeader_C10(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C10 Salinity Toxicity Parameters For Fresh Water Plants And Epiphytes (Not Used)\r\n");
            sb.Append("C\r\n");
            sb.Append("C    iSTOXRPE = 0 for no toxicity effects  \r\n");
            sb.Append("C               1 for toxicity effects   (Not Used)\r\n");
            sb.Append("C    STOXS    = Not Used\r\n");
            sb.Append("C    STOXE    = Not Used\r\n");
            sb.Append("C  \r\n");
            sb.Append("C10 iSTOXRPE  STOXS   STOXE\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C11 block for shoot and root respiration temperature ranges, with a commented
        /// sample line.
        /// </summary>
        static public void CardHeader_C11(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C11 Temperature Effects On Shoot And Root Respiration\r\n");
            sb.Append("C\r\n");
            sb.Append("C    TR1RPS   = lower optimal temperature range for shoot respiration (°C)\r\n");
            sb.Append("C    TR2RPS   = upper optimal temperature range for shoot respiration (°C)\r\n");
            sb.Append("C    rKTR1RPS = effect of temperature below TM1RPS on shoot respiration (°C-2)\r\n");
            sb.Append("C    rKTR2RPS = effect of temperature above TM2RPS on shoot respiration (°C-2).\r\n");
            sb.Append("C    TR1RPR   = lower optimal temperature range for root respiration (°C)\r\n");
            sb.Append("C    TR2RPR   = upper optimal temperature range for root respiration (°C)\r\n");
            sb.Append("C    rKTR1RPR = effect of temperature below TM1RPS on root respiration (°C-2)\r\n");
            sb.Append("C    rKTR2RPR = effect of temperature above TM2RPS on root respiration (°C-2).\r\n");
            sb.Append("C    20.0    30.0    0.001      0.001      20.0    30.0    0.001      0.001\r\n");
            sb.Append("C11  TR1RPS  TR2RPS rKTR1RPS rKTR2RPS TR1RPR TR2RPR rKTR1RPR rKTR2RPR\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C12 block for the epiphyte respiration temperature range.
        /// </summary>
        static public void CardHeader_C12(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C12 Temperature Effects On Epiphyte Respiration\r\n");
            sb.Append("C\r\n");
            sb.Append("C    TR1RPE   = lower optimal temperature range for epiphyte respiration (°C)\r\n");
            sb.Append("C    TR2RPE   = upper optimal temperature range for epiphyte respiration (°C)\r\n");
            sb.Append("C    rKTR1RPE = effect of temperature below TM1RPS on epiphyte respiration (°C-2)\r\n");
            sb.Append("C    rKTR2RPE = effect of temperature above TM2RPS on epiphyte respiration (°C-2).\r\n");
            sb.Append("C\r\n");
            sb.Append("C12  TR1RPE  TR2RPE rKTR1RPE rKTR2RPE\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C13 block describing the six shoot carbon fractions.
        /// </summary>
        static public void CardHeader_C13(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C13 Effects Of Shoot Respiration And Loss On Organic Carbon\r\n");
            sb.Append("C\r\n");
            sb.Append("C    FCRrps  = fraction of respired carbon produced as refractory particulate organic carbon\r\n");
            sb.Append("C    FCLrps  = fraction of respired carbon produced as labile particulate organic carbon\r\n");
            sb.Append("C    FCDrps  = fraction of respired carbon produced as dissolved organic carbon\r\n");
            sb.Append("C    FCRLrps = fraction of non-respired carbon produced as refractory particulate organic carbon\r\n");
            sb.Append("C    FCLLrps = fraction of non-respired carbon produced as labile particulate organic carbon\r\n");
            sb.Append("C    FCDLrps = fraction of non-respired carbon produced as dissolved organic carbon\r\n");
            sb.Append("C\r\n");
            sb.Append("C13  FCRrps  FCLrps  FCDrps\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C14 block describing the six root carbon fractions and naming all six
        /// columns.
        /// </summary>
        static public void CardHeader_C14(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C14 Effects Of Root Respiration And Loss On Organic Carbon\r\n");
            sb.Append("C\r\n");
            sb.Append("C    FCRrpr  = fraction of respired carbon produced as refractory particulate organic carbon\r\n");
            sb.Append("C    FCLrpr  = fraction of respired carbon produced as labile particulate organic carbon\r\n");
            sb.Append("C    FCDrpr  = fraction of respired carbon produced as dissolved organic carbon\r\n");
            sb.Append("C    FCRLrpr = fraction of non-respired carbon produced as refractory particulate organic carbon\r\n");
            sb.Append("C    FCLLrpr = fraction of non-respired carbon produced as labile particulate organic carbon\r\n");
            sb.Append("C    FCDLrpr = fraction of non-respired carbon produced as dissolved organic carbon\r\n");
            sb.Append("C\r\n");
            sb.Append("C14  FCRrpr  FCLrpr  FCDrpr FCRLrpr FCLLrpr FCDLrpr\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C15 block describing the six epiphyte carbon fractions.
        /// </summary>
        static public void CardHeader_C15(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C15 Effects Of Epiphyte Respiration And Loss On Organic Carbon\r\n");
            sb.Append("C\r\n");
            sb.Append("C    FCRrpe  = fraction of respired carbon produced as refractory particulate organic carbon\r\n");
            sb.Append("C    FCLrpe  = fraction of respired carbon produced as labile particulate organic carbon\r\n");
            sb.Append("C    FCDrpe  = fraction of respired carbon produced as dissolved organic carbon\r\n");
            sb.Append("C    FCRLrpe = fraction of non-respired carbon produced as refractory particulate organic carbon\r\n");
            sb.Append("C    FCLLrpe = fraction of non-respired carbon produced as labile particulate organic carbon\r\n");
            sb.Append("C    FCDLrpe = fraction of non-respired carbon produced as dissolved organic carbon\r\n");
            sb.Append("C\r\n");
            sb.Append("C15  FCRrpe  FCLrpe  FCDrpe FCRLrpe FCLLrpe FCDLrpe\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C16 block for the three detritus carbon fractions.
        /// </summary>
        static public void CardHeader_C16(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C16 Effects Of Detritus Loss On Organic Carbon\r\n");
            sb.Append("C\r\n");
            sb.Append("C    FCRLrpd = fraction of detritus carbon produced as refractory particulate organic carbon\r\n");
            sb.Append("C    FCLLrpd = fraction of detritus carbon produced as labile particulate organic carbon\r\n");
            sb.Append("C    FCDLrpd = fraction of detritus carbon produced as dissolved organic carbon\r\n");
            sb.Append("C\r\n");
            sb.Append("C16 FCRLrpd FCLLrpd FCDLrpd\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C17 block describing the eight shoot phosphorus fractions.
        /// </summary>
        static public void CardHeader_C17(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C17 effects of shoot respiration and loss on organic and inorganic phosphorus\r\n");
            sb.Append("C\r\n");
            sb.Append("C    FPRrps  = fraction of respired phosphorus produced as refractory particulate organic phosphorus\r\n");
            sb.Append("C    FPLrps  = fraction of respired phosphorus produced as labile particulate organic phosphorus\r\n");
            sb.Append("C    FPDrps  = fraction of respired phosphorus produced as dissolved organic phosphorus\r\n");
            sb.Append("C    FPIrps  = fraction of respired phosphorus produced as total phosphate\r\n");
            sb.Append("C    FPRLrps = fraction of non-respired phosphorus produced as refractory particulate organic phosphorus\r\n");
            sb.Append("C    FPLLrps = fraction of non-respired phosphorus produced as labile particulate organic phosphorus\r\n");
            sb.Append("C    FPDLrps = fraction of non-respired phosphorus produced as dissolved organic phosphorus\r\n");
            sb.Append("C    FPILrps = fraction of non-respired phosphorus produced as total phosphate\r\n");
            sb.Append("C\r\n");
            sb.Append("C17  FPRrps  FPLrps  FPDrps  FPIrps FPRLrps FPLLrps FPDLrps FPILrps\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C18 block describing the eight root phosphorus fractions.
        /// </summary>
        static public void CardHeader_C18(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C18 Effects Of Root Respiration And Loss On Organic And Inorganic Phosphorus\r\n");
            sb.Append("C\r\n");
            sb.Append("C    FPRrpr  = fraction of respired phosphorus produced as refractory particulate organic phosphorus\r\n");
            sb.Append("C    FPLrpr  = fraction of respired phosphorus produced as labile particulate organic phosphorus\r\n");
            sb.Append("C    FPDrpr  = fraction of respired phosphorus produced as dissolved organic phosphorus\r\n");
            sb.Append("C    FPIrps  = fraction of respired phosphorus produced as total phosphate\r\n");
            sb.Append("C    FPRLrpr = fraction of non-respired phosphorus produced as refractory particulate organic phosphorus\r\n");
            sb.Append("C    FPLLrpr = fraction of non-respired phosphorus produced as labile particulate organic phosphorus\r\n");
            sb.Append("C    FPDLrpr = fraction of non-respired phosphorus produced as dissolved organic phosphorus\r\n");
            sb.Append("C    FPILrpr = fraction of non-respired phosphorus produced as total phosphate\r\n");
            sb.Append("C\r\n");
            sb.Append("C18  FPRrpr  FPLrpr  FPDrpr  FPIrpr FPRLrpr FPLLrpr FPDLrpr FPILrpr\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C19 block describing the eight epiphyte phosphorus fractions.
        /// </summary>
        static public void CardHeader_C19(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C19 Effects Of Epiphyte Respiration And Loss On Organic And Inorganic Phosphorus\r\n");
            sb.Append("C\r\n");
            sb.Append("C    FPRrpe  = fraction of respired phosphorus produced as refractory particulate organic phosphorus\r\n");
            sb.Append("C    FPLrpe  = fraction of respired phosphorus produced as labile particulate organic phosphorus\r\n");
            sb.Append("C    FPDrpe  = fraction of respired phosphorus produced as dissolved organic phosphorus\r\n");
            sb.Append("C    FPIrpe  = fraction of respired phosphorus produced as total phosphate\r\n");
            sb.Append("C    FPRLrpe = fraction of non-respired phosphorus produced as refractory particulate organic phosphorus\r\n");
            sb.Append("C    FPLLrpe = fraction of non-respired phosphorus produced as labile particulate organic phosphorus\r\n");
            sb.Append("C    FPDLrpe = fraction of non-respired phosphorus produced as dissolved organic phosphorus\r\n");
            sb.Append("C    FPILrpe = fraction of non-respired phosphorus produced as total phosphate\r\n");
            sb.Append("C\r\n");
            sb.Append("C19  FPRrpe  FPLrpe  FPDrpe  FPIrpe FPRLrpe FPLLrpe FPDLrpe FPILrpe\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C20 block for the four detritus phosphorus fractions.
        /// </summary>
        static public void CardHeader_C20(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C20 Effects Of Detritus Loss On Organic And Inorganic Phosphorus\r\n");
            sb.Append("C\r\n");
            sb.Append("C    FPRLrpd = fraction of detritus phosphorus produced as refractory particulate organic phosphorus\r\n");
            sb.Append("C    FPLLrpd = fraction of detritus phosphorus produced as labile particulate organic phosphorus\r\n");
            sb.Append("C    FPDLrpd = fraction of detritus phosphorus produced as dissolved organic phosphorus\r\n");
            sb.Append("C    FPILrpd = fraction of detritus phosphorus produced as total phosphate\r\n");
            sb.Append("C\r\n");
            sb.Append("C20 FPRLrpd FPLLrpd FPDLrpd FPILrpd\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C21 block describing the eight shoot nitrogen fractions.
        /// </summary>
        static public void CardHeader_C21(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C21 Effects Of Shoot Respiration And Loss On Organic And Inorganic Nitrogen\r\n");
            sb.Append("C\r\n");
            sb.Append("C    FNRrps  = fraction of respired nitrogen produced as refractory particulate organic nitrogen\r\n");
            sb.Append("C    FNLrps  = fraction of respired nitrogen produced as labile particulate organic nitrogen\r\n");
            sb.Append("C    FNDrps  = fraction of respired nitrogen produced as dissolved organic nitrogen\r\n");
            sb.Append("C    FNIrps  = fraction of respired nitrogen produced as as ammonia\r\n");
            sb.Append("C    FNRLrps = fraction of non-respired nitrogen produced as refractory particulate organic nitrogen\r\n");
            sb.Append("C    FNLLrps = fraction of non-respired nitrogen produced as labile particulate organic nitrogen\r\n");
            sb.Append("C    FNDLrps = fraction of non-respired nitrogen produced as dissolved organic nitrogen\r\n");
            sb.Append("C    FNILrps = fraction of non-respired nitrogen nitrogen produced as ammonia\r\n");
            sb.Append("C                            0.10\r\n");
            sb.Append("C21  FNRrps  FNLrps  FNDrps  FNIrps FNRLrps FNLLrps FNDLrps FNILrps\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C22 block describing the eight root nitrogen fractions.
        /// </summary>
        static public void CardHeader_C22(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C22 Effects Of Root Respiration And Loss On Organic And Inorganic Nitrogen\r\n");
            sb.Append("C\r\n");
            sb.Append("C    FNRrpr  = fraction of respired nitrogen produced as refractory particulate organic nitrogen\r\n");
            sb.Append("C    FNLrpr  = fraction of respired nitrogen produced as labile particulate organic nitrogen\r\n");
            sb.Append("C    FNDrpr  = fraction of respired nitrogen produced as dissolved organic nitrogen\r\n");
            sb.Append("C    FNIrpr  = fraction of respired nitrogen produced as as ammonia\r\n");
            sb.Append("C    FNRLrpr = fraction of non-respired nitrogen produced as refractory particulate organic nitrogen\r\n");
            sb.Append("C    FNLLrpr = fraction of non-respired nitrogen produced as labile particulate organic nitrogen\r\n");
            sb.Append("C    FNDLrpr = fraction of non-respired nitrogen produced as dissolved organic nitrogen\r\n");
            sb.Append("C    FNILrpr = fraction of non-respired nitrogen nitrogen produced as ammonia\r\n");
            sb.Append("C\r\n");
            sb.Append("C22  FNRrpr  FNLrpr  FNDrpr  FNIrpr FNRLrpr FNLLrpr FNDLrpr FNILrpr\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C23 block describing the eight epiphyte nitrogen fractions.
        /// </summary>
        static public void CardHeader_C23(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C23 Effects Of Epiphyte Respiration And Loss On Organic And Inorganic Nitrogen\r\n");
            sb.Append("C\r\n");
            sb.Append("C    FNRrpe  = fraction of respired nitrogen produced as refractory particulate organic nitrogen\r\n");
            sb.Append("C    FNLrpe  = fraction of respired nitrogen produced as labile particulate organic nitrogen\r\n");
            sb.Append("C    FNDrpe  = fraction of respired nitrogen produced as dissolved organic nitrogen\r\n");
            sb.Append("C    FNIrpe  = fraction of respired nitrogen produced as as ammonia\r\n");
            sb.Append("C    FNRLrpe = fraction of non-respired nitrogen produced as refractory particulate organic nitrogen\r\n");
            sb.Append("C    FNLLrpe = fraction of non-respired nitrogen produced as labile particulate organic nitrogen\r\n");
            sb.Append("C    FNDLrpe = fraction of non-respired nitrogen produced as dissolved organic nitrogen\r\n");
            sb.Append("C    FNILrpe = fraction of non-respired nitrogen nitrogen produced as ammonia\r\n");
            sb.Append("C\r\n");
            sb.Append("C23  FNRrpe  FNLrpe  FNDrpe  FNIrpe FNRLrpe FNLLrpe FNDLrpe FNILrpe\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C24 block for the four detritus nitrogen fractions.
        /// </summary>
        static public void CardHeader_C24(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C24 Effects Of Detritus Loss On Organic And Inorganic Nitrogen\r\n");
            sb.Append("C\r\n");
            sb.Append("C    FNRLrpd = fraction of detritus nitrogen produced as refractory particulate organic nitrogen\r\n");
            sb.Append("C    FNLLrpd = fraction of detritus nitrogen produced as labile particulate organic nitrogen\r\n");
            sb.Append("C    FNDLrpd = fraction of detritus nitrogen produced as dissolved organic nitrogen\r\n");
            sb.Append("C    FNILrpd = fraction of detritus nitrogen produced as ammonia\r\n");
            sb.Append("C\r\n");
            sb.Append("C24 FNRLrpd FNLLrpd FNDLrpd FNILrpd\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C25 block for the three sediment G-class fractions.
        /// </summary>
        static public void CardHeader_C25(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C25 Transfer Of Root Generated Refractory Particulate Organic Matter To Sediment Diagensis Model\r\n");
            sb.Append("C\r\n");
            sb.Append("C    FRPRRPG1 = fraction of root generated refractory POM routed to G-class 1\r\n");
            sb.Append("C    FRPRRPG2 = fraction of root generated refractory POM routed to G-class 2\r\n");
            sb.Append("C    FRPRRPG3 = fraction of root generated refractory POM routed to G-class 3\r\n");
            sb.Append("C\r\n");
            sb.Append("C25 FRPRRPG1 FRPRRPG2 FRPRRPG3\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C26 block explaining the six output controls, including the location count
        /// that decides how many C27 lines follow.
        /// </summary>
        static public void CardHeader_C26(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C26 Output Options\r\n");
            sb.Append("C\r\n");
            sb.Append("C   ISRPEMSPAC = 1 to activate spatial output\r\n");
            sb.Append("C   ISRPEMSPFR = frequency of spatial output in number of hydrodynamic model time steps\r\n");
            sb.Append("C   ISRPEMTIME = 1 to activate time series output\r\n");
            sb.Append("C   ISRPEMTIFR = frequency of time series output in number of hydrodynamic model time steps\r\n");
            sb.Append("C   ISRPEMTILC = number of locations for time series output\r\n");
            sb.Append("C   NRPEMEE    = Number of EE Water Column writes per RPEM write\r\n");
            sb.Append("C\r\n");
            sb.Append("C26  ISRPEMSPAC  ISRPEMSPFR  ISRPEMTIME  ISRPEMTIFR  ISRPEMTILC     NRPEMEE\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Builds the C27 block; the location lines that follow it are written by WriteToFile, one
        /// per location.
        /// </summary>
        static public void CardHeader_C27(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sb = new StringBuilder();
            sb.Append("C *****************************************************************************\r\n");
            sb.Append("C\r\n");
            sb.Append("C27 Time Series Output Locations\r\n");
            sb.Append("C\r\n");
            sb.Append("C   IRPEMTS = I cell index for time series output\r\n");
            sb.Append("C   JRPEMTS = J cell index for time series output\r\n");
            sb.Append("C\r\n");
            sb.Append("C27 IRPEMTS JRPEMTS\r\n");
            header = sb.ToString();
        }

        /// <summary>
        /// Writes wqrpem.inp in strPath: for each card in WaterQualityCards order it writes the
        /// header text, then that card's data line from the RPEM fields, and ends with a closing
        /// rule. Column order on every data line matches the index order in the matching ReadCard
        /// method, so a written file reads back into the same fields.
        /// </summary>
        static public void WriteToFile(Model model, string strPath, string strFileMDB, InputFormat fileFormat = InputFormat.EEMS10)
        {
            string name, comment;
            WaterQualityModule wq = model.WQModule;
            RPEMModule wq_rpem = wq.RPEM;

            var list = WaterQualityCards();
            try
            {
                // The output name is fixed; an existing file is overwritten.
                using (StreamWriter fo = new StreamWriter(Path.Combine(strPath, "wqrpem.inp".ToLower())))
                {
                    foreach (var card in list)
                    {
                        name = card.Name;
                        comment = "";

                        // Each card's Function fills comment with its header block; a card without
                        // one contributes no header text.
                        if (card.Function != null)
                            card.Function(model, out comment, InputFormat.EEMS10);
                        // Header blocks end with CRLF, so the data line written next starts on its
                        // own line; C0 has no data line after its block.
                        fo.Write(comment);

                        // Card names are compared exactly; a card with no branch below gets only
                        // its header.
                        if (name == "C1")
                        {
                            // Every data line starts with a space so that the card readers, which
                            // look at the first character, never take it for a comment. INITRPEM 1
                            // is written as a space followed by "1" right-aligned in ten
                            // characters. The porewater values use G2, two significant digits, so
                            // 12.34 is written as 12.
                            fo.WriteLine(" {0,10:D} {1,7:D} {2,7:D} {3,7:D} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G2} {9,7:G2} {10,7:G2}",
                                wq_rpem.INITRPEM, wq_rpem.IRPEMWC, wq_rpem.IRPEMSD, wq_rpem.HRPEMIC, wq_rpem.RPSO, wq_rpem.RPRO, wq_rpem.RPEO, wq_rpem.RPDO, wq_rpem.SMNH4, wq_rpem.SMNO3, wq_rpem.SMPO4);
                        }
                        else if (name == "C2")
                        {
                            // G3 keeps three significant digits for the nitrogen and phosphorus
                            // ratios, so 0.1667 becomes 0.167.
                            fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G3} {3,7:G3} {4,7:G3} {5,7:G3} {6,7:G3} {7,7:G3}",
                                        wq_rpem.RPSOC, wq_rpem.RPEOC, wq_rpem.RPSNC, wq_rpem.RPRNC, wq_rpem.RPENC, wq_rpem.RPSPC, wq_rpem.RPRPC, wq_rpem.RPEPC);
                        }
                        else if (name == "C3")
                        {
                            fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G3} {3,7:G3} {4,7:G} {5,8:G} {6,6:G} {7,7:G}",
                                        wq_rpem.PMRPS, wq_rpem.FPRPR, wq_rpem.RMRPS, wq_rpem.rLRPS, wq_rpem.FRPSD, wq_rpem.rKHNPRPS, wq_rpem.rKSH, wq_rpem.rKHI);
                        }
                        else if (name == "C4")
                        {
                            fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G}",
                                        wq_rpem.RMRPR, wq_rpem.rLRPR, wq_rpem.rLRPD);
                        }
                        else if (name == "C5")
                        {
                            // The transport option is written as an integer with D and the five
                            // rates in general format.
                            fo.WriteLine(" {0,10:D} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G}",
                                        wq_rpem.iJRPRS, wq_rpem.rJRPRSC, wq_rpem.rKRPORS, wq_rpem.ROSR, wq_rpem.rKRPRS, wq_rpem.rISSS);
                        }
                        else if (name == "C6")
                        {
                            // The epiphyte switch is written as an integer with D, the respiration
                            // rate with three significant digits.
                            fo.WriteLine(" {0,10:D} {1,7:G} {2,7:G3} {3,7:G} {4,8:G}",
                                        wq_rpem.IRPEME, wq_rpem.PMRPE, wq_rpem.RMRPE, wq_rpem.rLRPE, wq_rpem.rKHNPRPE);
                        }
                        else if (name == "C7")
                        {
                            fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G}",
                                        wq_rpem.rKHNRPS, wq_rpem.rKHNRPR, wq_rpem.rKHNRPE, wq_rpem.rKHPRPS, wq_rpem.rKHPRPR, wq_rpem.rKHPRPE);
                        }
                        else if (name == "C8")
                        {
                            fo.WriteLine(" {0,10:G} {1,7:G} {2,8:G} {3,8:G} {4,6:G} {5,6:G} {6,7:G3} {7,7:G3}",
                                        wq_rpem.TP1RPS, wq_rpem.TP2RPS, wq_rpem.rKTP1RPS, wq_rpem.rKTP2RPS, wq_rpem.TP1RPE, wq_rpem.TP2RPE, wq_rpem.rKTP1RPE, wq_rpem.rKTP2RPE);
                        }
                        else if (name == "C9")
                        {
                            fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G}",
                                        wq_rpem.HRPS, wq_rpem.HOPT, wq_rpem.rKeRPE, wq_rpem.CChlRPE, wq_rpem.rISSOM, wq_rpem.rISSOEM);
                        }
                        else if (name == "C10")
                        {
                            // C10 uses a width of 11 for its integer switch.
                            fo.WriteLine(" {0,11:D} {1,6:G} {2,7:G}",
                                        wq_rpem.iSTOXRPE, wq_rpem.STOXS, wq_rpem.STOXE);
                        }
                        else if (name == "C11")
                        {
                            fo.WriteLine(" {0,10:G} {1,7:G} {2,8:G3} {3,8:G3} {4,6:G} {5,6:G} {6,8:G3} {7,8:G3}",
                                        wq_rpem.TR1RPS, wq_rpem.TR2RPS, wq_rpem.rKTR1RPS, wq_rpem.rKTR2RPS, wq_rpem.TR1RPR, wq_rpem.TR2RPR, wq_rpem.rKTR1RPR, wq_rpem.rKTR2RPR);
                        }
                        else if (name == "C12")
                        {
                            fo.WriteLine(" {0,10:G} {1,7:G} {2,8:G} {3,8:G}",
                                        wq_rpem.TR1RPE, wq_rpem.TR2RPE, wq_rpem.rKTR1RPE, wq_rpem.rKTR2RPE);
                        }
                        else if (name == "C13")
                        {
                            fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G}",
                                        wq_rpem.FCRrps, wq_rpem.FCLrps, wq_rpem.FCDrps, wq_rpem.FCRLrps, wq_rpem.FCLLrps, wq_rpem.FCDLrps);
                        }
                        else if (name == "C14")
                        {
                            fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G}",
                                        wq_rpem.FCRrpr, wq_rpem.FCLrpr, wq_rpem.FCDrpr, wq_rpem.FCRLrpr, wq_rpem.FCLLrpr, wq_rpem.FCDLrpr);
                        }
                        else if (name == "C15")
                        {
                            fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G}",
                                        wq_rpem.FCRrpe, wq_rpem.FCLrpe, wq_rpem.FCDrpe, wq_rpem.FCRLrpe, wq_rpem.FCLLrpe, wq_rpem.FCDLrpe);
                        }
                        else if (name == "C16")
                        {
                            fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G}",
                                        wq_rpem.FCRLrpd, wq_rpem.FCLLrpd, wq_rpem.FCDLrpd);
                        }
                        else if (name == "C17")
                        {
                            fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G}",
                                        wq_rpem.FPRrps, wq_rpem.FPLrps, wq_rpem.FPDrps, wq_rpem.FPIrps, wq_rpem.FPRLrps, wq_rpem.FPLLrps, wq_rpem.FPDLrps, wq_rpem.FPILrps);
                        }
                        else if (name == "C18")
                        {
                            fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G}",
                                        wq_rpem.FPRrpr, wq_rpem.FPLrpr, wq_rpem.FPDrpr, wq_rpem.FPIrpr, wq_rpem.FPRLrpr, wq_rpem.FPLLrpr, wq_rpem.FPDLrpr, wq_rpem.FPILrpr);
                        }
                        else if (name == "C19")
                        {
                            fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G}",
                                        wq_rpem.FPRrpe, wq_rpem.FPLrpe, wq_rpem.FPDrpe, wq_rpem.FPIrpe, wq_rpem.FPRLrpe, wq_rpem.FPLLrpe, wq_rpem.FPDLrpe, wq_rpem.FPILrpe);
                        }
                        else if (name == "C20")
                        {
                            fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G}",
                                        wq_rpem.FPRLrpd, wq_rpem.FPLLrpd, wq_rpem.FPDLrpd, wq_rpem.FPILrpd);
                        }
                        else if (name == "C21")
                        {
                            fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G}",
                                        wq_rpem.FNRrps, wq_rpem.FNLrps, wq_rpem.FNDrps, wq_rpem.FNIrps, wq_rpem.FNRLrps, wq_rpem.FNLLrps, wq_rpem.FNDLrps, wq_rpem.FNILrps);
                        }
                        else if (name == "C22")
                        {
                            fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G}",
                                        wq_rpem.FNRrpr, wq_rpem.FNLrpr, wq_rpem.FNDrpr, wq_rpem.FNIrpr, wq_rpem.FNRLrpr, wq_rpem.FNLLrpr, wq_rpem.FNDLrpr, wq_rpem.FNILrpr);
                        }
                        else if (name == "C23")
                        {
                            fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G}",
                                        wq_rpem.FNRrpe, wq_rpem.FNLrpe, wq_rpem.FNDrpe, wq_rpem.FNIrpe, wq_rpem.FNRLrpe, wq_rpem.FNLLrpe, wq_rpem.FNDLrpe, wq_rpem.FNILrpe);
                        }
                        else if (name == "C24")
                        {
                            fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G}",
                                        wq_rpem.FNRLrpd, wq_rpem.FNLLrpd, wq_rpem.FNDLrpd, wq_rpem.FNILrpd);
                        }
                        else if (name == "C25")
                        {
                            fo.WriteLine(" {0,11:G} {1,7:G} {2,7:G}",
                                        wq_rpem.FRPRRPG1, wq_rpem.FRPRRPG2, wq_rpem.FRPRRPG3);
                        }
                        else if (name == "C26")
                        {
                            // Six integers; the fifth is the location count that decides how many
                            // C27 lines follow.
                            fo.WriteLine(" {0,14:D} {1,11:D} {2,11:D} {3,11:D} {4,11:D} {5,11:D}",
                                        wq_rpem.ISRPEMSPAC, wq_rpem.ISRPEMSPFR, wq_rpem.ISRPEMTIME, wq_rpem.ISRPEMTIFR, wq_rpem.ISRPEMTILC, wq_rpem.NRPEMEE);
                        }
                        else if (name == "C27")
                        {
                            // Writes one I, J line per location, ISRPEMTILC lines in all, which is
                            // the number ReadCard_C27 reads back. With a count of zero nothing is
                            // written for C27 beyond its header.
                            for (int n = 0; n < wq_rpem.ISRPEMTILC; n++)
                            {
                                fo.WriteLine(" {0,10:D} {1,7:D}",
                                            wq_rpem.IRPEMTS[n], wq_rpem.JRPEMTS[n]);
                            }
                        }
                    }
                    // The closing rule begins with C, so it is not mistaken for a data line.
                    fo.WriteLine("C * ***************************************************************************");
                }
            }
            catch (Exception ex)
            {
                // Failures are reported with strPath rather than the file name.
                CommonLib.ShowReadWriteFileError(strPath, ex);
            }
        }

        /// <summary>
        /// Loads the same RPEM fields from a JSON document laid out as WriteToFileJSON writes it.
        /// Sections and keys are looked up by name, so their order in the file does not matter, and
        /// a nested section that is absent is skipped by its ContainsKey check.
        /// </summary>
        static public void ReadFromFileJSON(Model model, string fileName, IODiagnostic diag)
        {
            // A missing file returns silently, without the console message the text readers print.
            if (!File.Exists(fileName)) { return; }

            WaterQualityModule wq = model.WQModule;
            RPEMModule wq_rpem = wq.RPEM;

            // The whole file is read into memory. Invalid JSON makes JObject.Parse throw, and
            // since nothing here catches it, the exception reaches the caller.
            string jsonText = File.ReadAllText(fileName);
            JObject jObject = JObject.Parse(jsonText);

            // Parse header
            bool found = jObject.ContainsKey("title");

            // Parse Options
            JSON.ToInt(jObject, "initial_condition_option", ref wq_rpem.INITRPEM);
            JSON.ToInt(jObject, "water_column_nutrient_linkage", ref wq_rpem.IRPEMWC);
            JSON.ToInt(jObject, "sediment_diagenesis_nutrient_linkage", ref wq_rpem.IRPEMSD);
            // Each nested object is turned back into text and parsed again with JObject.Parse
            // before its keys are read.
            if (jObject.ContainsKey("initial_carbon_biomass"))
            {
                JObject Options = JObject.Parse(jObject["initial_carbon_biomass"].ToString());
                JSON.ToFlt(Options, "shoot", ref wq_rpem.RPSO);
                JSON.ToFlt(Options, "root", ref wq_rpem.RPRO);
                JSON.ToFlt(Options, "epiphyte", ref wq_rpem.RPEO);
                JSON.ToFlt(Options, "detritus", ref wq_rpem.RPDO);
            }
            if (jObject.ContainsKey("const_bed_porewater_concentration"))
            {
                JObject Options = JObject.Parse(jObject["const_bed_porewater_concentration"].ToString());
                JSON.ToFlt(Options, "ammonia", ref wq_rpem.SMNH4);
                JSON.ToFlt(Options, "nitrate", ref wq_rpem.SMNO3);
                JSON.ToFlt(Options, "phosphate", ref wq_rpem.SMPO4);
            }

            // Parse Module Parameters
            if (jObject.ContainsKey("rooted_plant"))
            {
                // rooted_plant groups stoichiometry, respiration, excretion, growth,
                // non-respiration loss and the sediment transfer array for shoots, roots and
                // detritus.
                JObject Options = JObject.Parse(jObject["rooted_plant"].ToString());
                JSON.ToFlt(Options, "average_shoot_height_above_bed", ref wq_rpem.HRPS);
                if (Options.ContainsKey("stoichiometric_ratios"))
                {
                    JObject Options2 = JObject.Parse(Options["stoichiometric_ratios"].ToString());
                    if (Options2.ContainsKey("root"))
                    {
                        JObject Options3 = JObject.Parse(Options2["root"].ToString());
                        JSON.ToFlt(Options3, "nitrogen_to_carbon", ref wq_rpem.RPRNC);
                        JSON.ToFlt(Options3, "phosphorus_to_carbon", ref wq_rpem.RPRPC);
                    }
                    if (Options2.ContainsKey("shoot"))
                    {
                        JObject Options3 = JObject.Parse(Options2["shoot"].ToString());
                        JSON.ToFlt(Options3, "oxygen_to_carbon", ref wq_rpem.RPSOC);
                        JSON.ToFlt(Options3, "nitrogen_to_carbon", ref wq_rpem.RPSNC);
                        JSON.ToFlt(Options3, "phosphorus_to_carbon", ref wq_rpem.RPSPC);
                    }
                }
                if (Options.ContainsKey("respiration"))
                {
                    JObject Options2 = JObject.Parse(Options["respiration"].ToString());
                    if (Options2.ContainsKey("root"))
                    {
                        JObject Options3 = JObject.Parse(Options2["root"].ToString());
                        JSON.ToFlt(Options3, "max_respiration_rate", ref wq_rpem.RMRPR);
                        // ReadTemperatureEffects fills the four temperature fields passed by ref,
                        // here the root respiration range that card C11 also carries.
                        JSON.ReadTemperatureEffects(Options3, ref wq_rpem.TR1RPR, ref wq_rpem.TR2RPR, ref wq_rpem.rKTR1RPR, ref wq_rpem.rKTR2RPR);
                    }
                    if (Options2.ContainsKey("shoot"))
                    {
                        JObject Options3 = JObject.Parse(Options2["shoot"].ToString());
                        JSON.ToFlt(Options3, "max_respiration_rate", ref wq_rpem.RMRPS);
                        JSON.ReadTemperatureEffects(Options3, ref wq_rpem.TR1RPS, ref wq_rpem.TR2RPS, ref wq_rpem.rKTR1RPS, ref wq_rpem.rKTR2RPS);
                    }
                }
                if (Options.ContainsKey("excretion"))
                {
                    JObject Options2 = JObject.Parse(Options["excretion"].ToString());
                    if (Options2.ContainsKey("root"))
                    {
                        JObject Options3 = JObject.Parse(Options2["root"].ToString());
                        // Excretion fractions are the respired groups of cards C13 to C23: carbon
                        // takes three fields, phosphorus and nitrogen four each.
                        JSON.ReadCarbonFractions(Options3, ref wq_rpem.FCRrpr, ref wq_rpem.FCLrpr, ref wq_rpem.FCDrpr);
                        JSON.ReadPhosphorusFractions(Options3, ref wq_rpem.FPRrpr, ref wq_rpem.FPLrpr, ref wq_rpem.FPDrpr, ref wq_rpem.FPIrpr);
                        JSON.ReadNitrogenFractions(Options3, ref wq_rpem.FNRrpr, ref wq_rpem.FNLrpr, ref wq_rpem.FNDrpr, ref wq_rpem.FNIrpr);
                    }
                    if (Options2.ContainsKey("shoot"))
                    {
                        JObject Options3 = JObject.Parse(Options2["shoot"].ToString());
                        JSON.ReadCarbonFractions(Options3, ref wq_rpem.FCRrps, ref wq_rpem.FCLrps, ref wq_rpem.FCDrps);
                        JSON.ReadPhosphorusFractions(Options3, ref wq_rpem.FPRrps, ref wq_rpem.FPLrps, ref wq_rpem.FPDrps, ref wq_rpem.FPIrps);
                        JSON.ReadNitrogenFractions(Options3, ref wq_rpem.FNRrps, ref wq_rpem.FNLrps, ref wq_rpem.FNDrps, ref wq_rpem.FNIrps);
                    }
                }
                if (Options.ContainsKey("growth"))
                {
                    JObject Options2 = JObject.Parse(Options["growth"].ToString());
                    // max_rooted_depth is read as an integer into HRPEMIC, as card C1 also parses
                    // it.
                    JSON.ToInt(Options2, "max_rooted_depth", ref wq_rpem.HRPEMIC);
                    JSON.ToFlt(Options2, "optimum_water_depth_for_growth", ref wq_rpem.HOPT);
                    JSON.ToFlt(Options2, "max_SSW_for_optimum_growth", ref wq_rpem.rISSOM);
                    if (Options2.ContainsKey("root_to_shoot_carbon_transport"))
                    {
                        JObject Options3 = JObject.Parse(Options2["root_to_shoot_carbon_transport"].ToString());
                        JSON.ToInt(Options3, "transport_option", ref wq_rpem.iJRPRS);
                        JSON.ToFlt(Options3, "const_positive_carbon_transport", ref wq_rpem.rJRPRSC);
                        JSON.ToFlt(Options3, "transfer_rate_ratio", ref wq_rpem.rKRPORS);
                        JSON.ToFlt(Options3, "observed_ratio", ref wq_rpem.ROSR);
                        JSON.ToFlt(Options3, "light_dependent_transfer_rate", ref wq_rpem.rKRPRS);
                        JSON.ToFlt(Options3, "half_sat_solar_ratio_at_surface", ref wq_rpem.rISSS);
                    }
                    if (Options2.ContainsKey("root"))
                    {
                        JObject Options3 = JObject.Parse(Options2["root"].ToString());
                        if (Options3.ContainsKey("nutrient_limits"))
                        {
                            JObject Options4 = JObject.Parse(Options3["nutrient_limits"].ToString());
                            JSON.ToFlt(Options4, "half_sat_const_for_nitrogen_uptake_from_bed", ref wq_rpem.rKHNRPR);
                            JSON.ToFlt(Options4, "half_sat_const_for_phosphorus_uptake_from_bed", ref wq_rpem.rKHPRPR);
                        }
                    }
                    if (Options2.ContainsKey("shoot"))
                    {
                        JObject Options3 = JObject.Parse(Options2["shoot"].ToString());
                        JSON.ToFlt(Options3, "max_growth_rate", ref wq_rpem.PMRPS);
                        JSON.ToFlt(Options3, "fraction_of_production_transferred_to_roots", ref wq_rpem.FPRPR);
                        JSON.ToFlt(Options3, "half_sat_nitrogen_preference", ref wq_rpem.rKHNPRPS);
                        JSON.ToFlt(Options3, "self_shading", ref wq_rpem.rKSH);
                        JSON.ToFlt(Options3, "half_sat_const_for_irradiance", ref wq_rpem.rKHI);
                        if (Options3.ContainsKey("nutrient_limits"))
                        {
                            JObject Options4 = JObject.Parse(Options3["nutrient_limits"].ToString());
                            JSON.ToFlt(Options4, "half_sat_const_for_nitrogen_uptake_from_water", ref wq_rpem.rKHNRPS);
                            JSON.ToFlt(Options4, "half_sat_const_for_phosphorus_uptake_from_water", ref wq_rpem.rKHPRPS);
                        }
                        // The shoot growth temperature range corresponds to the first four columns
                        // of card C8.
                        JSON.ReadTemperatureEffects(Options3, ref wq_rpem.TP1RPS, ref wq_rpem.TP2RPS, ref wq_rpem.rKTP1RPS, ref wq_rpem.rKTP2RPS);

                    }
                }
                if (Options.ContainsKey("non_respiration_loss"))
                {
                    JObject Options2 = JObject.Parse(Options["non_respiration_loss"].ToString());
                    if (Options2.ContainsKey("root"))
                    {
                        JObject Options3 = JObject.Parse(Options2["root"].ToString());
                        JSON.ToFlt(Options3, "loss_rate", ref wq_rpem.rLRPR);
                        JSON.ReadCarbonFractions(Options3, ref wq_rpem.FCRLrpr, ref wq_rpem.FCLLrpr, ref wq_rpem.FCDLrpr);
                        JSON.ReadPhosphorusFractions(Options3, ref wq_rpem.FPRLrpr, ref wq_rpem.FPLLrpr, ref wq_rpem.FPDLrpr, ref wq_rpem.FPILrpr);
                        JSON.ReadNitrogenFractions(Options3, ref wq_rpem.FNRLrpr, ref wq_rpem.FNLLrpr, ref wq_rpem.FNDLrpr, ref wq_rpem.FNILrpr);
                    }
                    if (Options2.ContainsKey("shoot"))
                    {
                        JObject Options3 = JObject.Parse(Options2["shoot"].ToString());
                        JSON.ToFlt(Options3, "loss_rate", ref wq_rpem.rLRPS);
                        JSON.ToFlt(Options3, "fraction_to_detritus", ref wq_rpem.FRPSD);
                        JSON.ReadCarbonFractions(Options3, ref wq_rpem.FCRLrps, ref wq_rpem.FCLLrps, ref wq_rpem.FCDLrps);
                        JSON.ReadPhosphorusFractions(Options3, ref wq_rpem.FPRLrps, ref wq_rpem.FPLLrps, ref wq_rpem.FPDLrps, ref wq_rpem.FPILrps);
                        JSON.ReadNitrogenFractions(Options3, ref wq_rpem.FNRLrps, ref wq_rpem.FNLLrps, ref wq_rpem.FNDLrps, ref wq_rpem.FNILrps);
                    }
                    if (Options2.ContainsKey("detritus"))
                    {
                        JObject Options3 = JObject.Parse(Options2["detritus"].ToString());
                        JSON.ToFlt(Options3, "loss_rate_at_bottom", ref wq_rpem.rLRPD);
                        // FRPSD is read here too, after the shoot block above, so a value under
                        // detritus replaces one under shoot; WriteToFileJSON writes it only under
                        // shoot.
                        JSON.ToFlt(Options3, "fraction_to_detritus", ref wq_rpem.FRPSD);
                        JSON.ReadCarbonFractions(Options3, ref wq_rpem.FCRLrpd, ref wq_rpem.FCLLrpd, ref wq_rpem.FCDLrpd);
                        JSON.ReadPhosphorusFractions(Options3, ref wq_rpem.FPRLrpd, ref wq_rpem.FPLLrpd, ref wq_rpem.FPDLrpd, ref wq_rpem.FPILrpd);
                        JSON.ReadNitrogenFractions(Options3, ref wq_rpem.FNRLrpd, ref wq_rpem.FNLLrpd, ref wq_rpem.FNDLrpd, ref wq_rpem.FNILrpd);
                    }
                }
                if (Options.ContainsKey("transfer_of_root_generated_RPOM_to_sediment"))
                {
                    JArray Options2 = JArray.Parse(Options["transfer_of_root_generated_RPOM_to_sediment"].ToString());
                    // Each G-class fraction is taken only when the array has that many entries; a
                    // two-entry array leaves FRPRRPG3 unchanged.
                    if (Options2.Count > 0) wq_rpem.FRPRRPG1 = Utilities.ParseFltSafe(Options2[0].ToString(), wq_rpem.FRPRRPG1);
                    if (Options2.Count > 1) wq_rpem.FRPRRPG2 = Utilities.ParseFltSafe(Options2[1].ToString(), wq_rpem.FRPRRPG2);
                    if (Options2.Count > 2) wq_rpem.FRPRRPG3 = Utilities.ParseFltSafe(Options2[2].ToString(), wq_rpem.FRPRRPG3);
                }

            }
            // epiphyte holds the epiphyte fields of cards C2, C6, C7, C8, C9, C12, C15, C19 and
            // C23.
            if (jObject.ContainsKey("epiphyte"))
            {
                JObject Options = JObject.Parse(jObject["epiphyte"].ToString());
                if (Options.ContainsKey("stoichiometric_ratios"))
                {
                    JObject Options2 = JObject.Parse(Options["stoichiometric_ratios"].ToString());
                    JSON.ToFlt(Options2, "oxygen_to_carbon", ref wq_rpem.RPEOC);
                    JSON.ToFlt(Options2, "nitrogen_to_carbon", ref wq_rpem.RPENC);
                    JSON.ToFlt(Options2, "phosphorus_to_carbon", ref wq_rpem.RPEPC);
                    JSON.ToFlt(Options2, "carbon_to_chlorophyll_ratio", ref wq_rpem.CChlRPE);
                }
                if (Options.ContainsKey("respiration"))
                {
                    JObject Options2 = JObject.Parse(Options["respiration"].ToString());
                    JSON.ToFlt(Options2, "max_respiration_rate", ref wq_rpem.RMRPE);
                    JSON.ReadTemperatureEffects(Options2, ref wq_rpem.TR1RPE, ref wq_rpem.TR2RPE, ref wq_rpem.rKTR1RPE, ref wq_rpem.rKTR2RPE);
                }
                if (Options.ContainsKey("excretion"))
                {
                    JObject Options2 = JObject.Parse(Options["excretion"].ToString());
                    JSON.ReadCarbonFractions(Options2, ref wq_rpem.FCRrpe, ref wq_rpem.FCLrpe, ref wq_rpem.FCDrpe);
                    JSON.ReadPhosphorusFractions(Options2, ref wq_rpem.FPRrpe, ref wq_rpem.FPLrpe, ref wq_rpem.FPDrpe, ref wq_rpem.FPIrpe);
                    JSON.ReadNitrogenFractions(Options2, ref wq_rpem.FNRrpe, ref wq_rpem.FNLrpe, ref wq_rpem.FNDrpe, ref wq_rpem.FNIrpe);
                }
                if (Options.ContainsKey("growth"))
                {
                    JObject Options2 = JObject.Parse(Options["growth"].ToString());
                    JSON.ToInt(Options2, "growing_option", ref wq_rpem.IRPEME);
                    JSON.ToFlt(Options2, "max_growth_rate", ref wq_rpem.PMRPE);
                    JSON.ToFlt(Options2, "half_sat_nitrogen_preference", ref wq_rpem.rKHNPRPE);
                    JSON.ToFlt(Options2, "max_SSW_for_optimum_growth", ref wq_rpem.rISSOEM);
                    JSON.ToFlt(Options2, "light_extinction_coef_for_chlorophyll", ref wq_rpem.rKeRPE);
                    if (Options2.ContainsKey("nutrient_limits"))
                    {
                        JObject Options3 = JObject.Parse(Options2["nutrient_limits"].ToString());
                        JSON.ToFlt(Options3, "half_sat_const_for_nitrogen_uptake", ref wq_rpem.rKHNRPE);
                        JSON.ToFlt(Options3, "half_sat_const_for_phosphorus_uptake", ref wq_rpem.rKHPRPE);
                    }
                    JSON.ReadTemperatureEffects(Options2, ref wq_rpem.TP1RPE, ref wq_rpem.TP2RPE, ref wq_rpem.rKTP1RPE, ref wq_rpem.rKTP2RPE);
                }
                if (Options.ContainsKey("non_respiration_loss"))
                {
                    JObject Options2 = JObject.Parse(Options["non_respiration_loss"].ToString());
                    JSON.ToFlt(Options2, "loss_rate", ref wq_rpem.rLRPE);
                    JSON.ReadCarbonFractions(Options2, ref wq_rpem.FCRLrpe, ref wq_rpem.FCLLrpe, ref wq_rpem.FCDLrpe);
                    JSON.ReadPhosphorusFractions(Options2, ref wq_rpem.FPRLrpe, ref wq_rpem.FPLLrpe, ref wq_rpem.FPDLrpe, ref wq_rpem.FPILrpe);
                    JSON.ReadNitrogenFractions(Options2, ref wq_rpem.FNRLrpe, ref wq_rpem.FNLLrpe, ref wq_rpem.FNDLrpe, ref wq_rpem.FNILrpe);
                }
                // Parsed after rooted_plant, so an array here overrides the G-class fractions set
                // there; WriteToFileJSON writes the array only under rooted_plant.
                if (Options.ContainsKey("transfer_of_root_generated_RPOM_to_sediment"))
                {
                    JArray Options2 = JArray.Parse(Options["transfer_of_root_generated_RPOM_to_sediment"].ToString());
                    if (Options2.Count > 0) wq_rpem.FRPRRPG1 = Utilities.ParseFltSafe(Options2[0].ToString(), wq_rpem.FRPRRPG1);
                    if (Options2.Count > 1) wq_rpem.FRPRRPG2 = Utilities.ParseFltSafe(Options2[1].ToString(), wq_rpem.FRPRRPG2);
                    if (Options2.Count > 2) wq_rpem.FRPRRPG3 = Utilities.ParseFltSafe(Options2[2].ToString(), wq_rpem.FRPRRPG3);
                }
            }
            // salinity_toxicity carries the three card C10 fields.
            if (jObject.ContainsKey("salinity_toxicity"))
            {
                JObject Options = JObject.Parse(jObject["salinity_toxicity"].ToString());
                JSON.ToInt(Options, "salinity_effect_option", ref wq_rpem.iSTOXRPE);
                JSON.ToFlt(Options, "STOXS", ref wq_rpem.STOXS);
                JSON.ToFlt(Options, "STOXE", ref wq_rpem.STOXE);
            }

            // output carries the card C26 controls and the card C27 locations.
            if (jObject.ContainsKey("output"))
            {
                JObject Options = JObject.Parse(jObject["output"].ToString());
                JSON.ToInt(Options, "number_of_EE_WC_writes", ref wq_rpem.NRPEMEE);
                if (Options.ContainsKey("spatial_output"))
                {
                    JObject Options2 = JObject.Parse(Options["spatial_output"].ToString());
                    JSON.ToInt(Options2, "output_option", ref wq_rpem.ISRPEMSPAC);
                    JSON.ToInt(Options2, "output_frequency", ref wq_rpem.ISRPEMSPFR);
                }
                if (Options.ContainsKey("time_series_output"))
                {
                    JObject Options2 = JObject.Parse(Options["time_series_output"].ToString());
                    JSON.ToInt(Options2, "output_option", ref wq_rpem.ISRPEMTIME);
                    JSON.ToInt(Options2, "output_frequency", ref wq_rpem.ISRPEMTIFR);
                    // The location count is read before the locations, so the arrays below are
                    // sized from the value in this same block when it is present.
                    JSON.ToInt(Options2, "number_of_locations", ref wq_rpem.ISRPEMTILC);
                    if (Options2.ContainsKey("output_locations"))
                    {
                        // Both arrays are resized to ISRPEMTILC before any pair is stored.
                        SystemHelpers.ArrayResize.Resize1D(ref wq_rpem.IRPEMTS, wq_rpem.ISRPEMTILC);
                        SystemHelpers.ArrayResize.Resize1D(ref wq_rpem.JRPEMTS, wq_rpem.ISRPEMTILC);

                        JArray Options3 = JArray.Parse(Options2["output_locations"].ToString());
                        // Stops at whichever runs out first, the count or the listed pairs; with a
                        // count of 3 and two pairs, the third slot is not assigned here.
                        for (int n = 0; n < wq_rpem.ISRPEMTILC && n < Options3.Count; n++)
                        {
                            JArray Options4 = JArray.Parse(Options3[n].ToString());
                            if (Options4.Count > 1)
                            {
                                wq_rpem.IRPEMTS[n] = Utilities.ParseInt(Options4[0].ToString(), wq_rpem.IRPEMTS[n]);
                                wq_rpem.JRPEMTS[n] = Utilities.ParseInt(Options4[1].ToString(), wq_rpem.JRPEMTS[n]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the RPEM settings as JSON text, line by line, in the nesting ReadFromFileJSON
        /// expects, to fileName with its extension changed to .jnp. Commas are placed by hand:
        /// every member but the last in each object ends with one.
        /// </summary>
        static public void WriteToFileJSON(Model model, string fileName, IODiagnostic diag)
        {
            WaterQualityModule wq = model.WQModule;
            RPEMModule wq_rpem = wq.RPEM;
            // The whole path, folder included, is lower-cased along with the new extension.
            fileName = Path.ChangeExtension(fileName, ".jnp").ToLower();
            try
            {
                using (StreamWriter fo = new StreamWriter(fileName))
                {
                    fo.WriteLine("{");
                    // The title is always written as an empty string.
                    fo.WriteLine("\"title\": \"{0}\",", "");
                    fo.WriteLine("\"initial_condition_option\":{0},", wq_rpem.INITRPEM);
                    fo.WriteLine("\"water_column_nutrient_linkage\":{0},", wq_rpem.IRPEMWC);
                    fo.WriteLine("\"sediment_diagenesis_nutrient_linkage\":{0},", wq_rpem.IRPEMSD);
                    // Lines holding only braces use the single-argument WriteLine, which writes
                    // the text as is, so no escaping is needed there.
                    fo.WriteLine("\"initial_carbon_biomass\":{");
                    fo.WriteLine("\"shoot\":{0},", wq_rpem.RPSO);
                    fo.WriteLine("\"root\":{0},", wq_rpem.RPRO);
                    fo.WriteLine("\"epiphyte\":{0},", wq_rpem.RPEO);
                    fo.WriteLine("\"detritus\":{0}", wq_rpem.RPDO);
                    fo.WriteLine("},");
                    fo.WriteLine("\"const_bed_porewater_concentration\":{");
                    fo.WriteLine("\"ammonia\":{0},", wq_rpem.SMNH4);
                    fo.WriteLine("\"nitrate\":{0},", wq_rpem.SMNO3);
                    fo.WriteLine("\"phosphate\":{0}", wq_rpem.SMPO4);
                    fo.WriteLine("},");
                    fo.WriteLine("\"rooted_plant\":{");
                    fo.WriteLine("\"average_shoot_height_above_bed\":{0},", wq_rpem.HRPS);
                    fo.WriteLine("\"stoichiometric_ratios\":{");
                    fo.WriteLine("\"root\":{");
                    fo.WriteLine("\"nitrogen_to_carbon\":{0},", wq_rpem.RPRNC);
                    fo.WriteLine("\"phosphorus_to_carbon\":{0}", wq_rpem.RPRPC);
                    fo.WriteLine("},");
                    fo.WriteLine("\"shoot\":{");
                    fo.WriteLine("\"oxygen_to_carbon\":{0},", wq_rpem.RPSOC);
                    fo.WriteLine("\"nitrogen_to_carbon\":{0},", wq_rpem.RPSNC);
                    fo.WriteLine("\"phosphorus_to_carbon\":{0}", wq_rpem.RPSPC);
                    fo.WriteLine("}");
                    fo.WriteLine("},");
                    fo.WriteLine("\"respiration\":{");
                    fo.WriteLine("\"root\":{");
                    fo.WriteLine("\"max_respiration_rate\":{0},", wq_rpem.RMRPR);
                    fo.WriteLine("\"temperature_effects\":{");
                    fo.WriteLine("\"suboptimal_temperature\":{0},", wq_rpem.TR1RPR);
                    fo.WriteLine("\"superoptimal_temperature\":{0},", wq_rpem.TR2RPR);
                    fo.WriteLine("\"suboptimal_temperature_effect\":{0},", wq_rpem.rKTR1RPR);
                    fo.WriteLine("\"superoptimal_temperature_effect\":{0}", wq_rpem.rKTR2RPR);
                    fo.WriteLine("}");
                    fo.WriteLine("},");
                    fo.WriteLine("\"shoot\":{");
                    fo.WriteLine("\"max_respiration_rate\":{0},", wq_rpem.RMRPS);
                    fo.WriteLine("\"temperature_effects\":{");
                    fo.WriteLine("\"suboptimal_temperature\":{0},", wq_rpem.TR1RPS);
                    fo.WriteLine("\"superoptimal_temperature\":{0},", wq_rpem.TR2RPS);
                    fo.WriteLine("\"suboptimal_temperature_effect\":{0},", wq_rpem.rKTR1RPS);
                    fo.WriteLine("\"superoptimal_temperature_effect\":{0}", wq_rpem.rKTR2RPS);
                    fo.WriteLine("}");
                    fo.WriteLine("}");
                    fo.WriteLine("},");
                    fo.WriteLine("\"excretion\":{");
                    fo.WriteLine("\"root\":{");
                    // In a composite format string a lone brace would be read as a placeholder, so
                    // the inline object's opening and closing braces are passed as char arguments
                    // instead. With fractions 0.5, 0.3 and 0.2 the line reads
                    // "fraction_of_carbon":{"RPOC":0.5,"LPOC":0.3,"DOC":0.2},.
                    fo.WriteLine("\"fraction_of_carbon\":{0}\"RPOC\":{1},\"LPOC\":{2},\"DOC\":{3}{4},", '{', wq_rpem.FCRrpr, wq_rpem.FCLrpr, wq_rpem.FCDrpr, '}');
                    fo.WriteLine("\"fraction_of_phosphorus\":{0}\"RPOP\":{1},\"LPOP\":{2},\"DOP\":{3},\"PO4\":{4}{5},", '{', wq_rpem.FPRrpr, wq_rpem.FPLrpr, wq_rpem.FPDrpr, wq_rpem.FPIrpr, '}');
                    fo.WriteLine("\"fraction_of_nitrogen\":{0}\"RPON\":{1},\"LPON\":{2},\"DON\":{3},\"NH4\":{4}{5}", '{', wq_rpem.FNRrpr, wq_rpem.FNLrpr, wq_rpem.FNDrpr, wq_rpem.FNIrpr, '}');
                    fo.WriteLine("},");
                    fo.WriteLine("\"shoot\":{");
                    fo.WriteLine("\"fraction_of_carbon\":{0}\"RPOC\":{1},\"LPOC\":{2},\"DOC\":{3}{4},", '{', wq_rpem.FCRrps, wq_rpem.FCLrps, wq_rpem.FCDrps, '}');
                    fo.WriteLine("\"fraction_of_phosphorus\":{0}\"RPOP\":{1},\"LPOP\":{2},\"DOP\":{3},\"PO4\":{4}{5},", '{', wq_rpem.FPRrps, wq_rpem.FPLrps, wq_rpem.FPDrps, wq_rpem.FPIrps, '}');
                    fo.WriteLine("\"fraction_of_nitrogen\":{0}\"RPON\":{1},\"LPON\":{2},\"DON\":{3},\"NH4\":{4}{5}", '{', wq_rpem.FNRrps, wq_rpem.FNLrps, wq_rpem.FNDrps, wq_rpem.FNIrps, '}');
                    fo.WriteLine("}");
                    fo.WriteLine("},");
                    fo.WriteLine("\"growth\":{");
                    fo.WriteLine("\"max_rooted_depth\":{0},", wq_rpem.HRPEMIC);
                    fo.WriteLine("\"optimum_water_depth_for_growth\":{0},", wq_rpem.HOPT);
                    fo.WriteLine("\"max_SSW_for_optimum_growth\":{0},", wq_rpem.rISSOM);
                    fo.WriteLine("\"root_to_shoot_carbon_transport\":{");
                    fo.WriteLine("\"transport_option\":{0},", wq_rpem.iJRPRS);
                    fo.WriteLine("\"const_positive_carbon_transport\":{0},", wq_rpem.rJRPRSC);
                    fo.WriteLine("\"transfer_rate_ratio\":{0},", wq_rpem.rKRPORS);
                    fo.WriteLine("\"observed_ratio\":{0},", wq_rpem.ROSR);
                    fo.WriteLine("\"light_dependent_transfer_rate\":{0},", wq_rpem.rKRPRS);
                    fo.WriteLine("\"half_sat_solar_ratio_at_surface\":{0}", wq_rpem.rISSS);
                    fo.WriteLine("},");
                    fo.WriteLine("\"root\":{");
                    fo.WriteLine("\"nutrient_limits\":{");
                    fo.WriteLine("\"half_sat_const_for_nitrogen_uptake_from_bed\":{0},", wq_rpem.rKHNRPR);
                    fo.WriteLine("\"half_sat_const_for_phosphorus_uptake_from_bed\":{0}", wq_rpem.rKHPRPR);
                    fo.WriteLine("}");
                    fo.WriteLine("},");
                    fo.WriteLine("\"shoot\":{");
                    fo.WriteLine("\"max_growth_rate\":{0},", wq_rpem.PMRPS);
                    fo.WriteLine("\"fraction_of_production_transferred_to_roots\":{0},", wq_rpem.FPRPR);
                    fo.WriteLine("\"half_sat_nitrogen_preference\":{0},", wq_rpem.rKHNPRPS);
                    fo.WriteLine("\"self_shading\":{0},", wq_rpem.rKSH);
                    fo.WriteLine("\"half_sat_const_for_irradiance\":{0},", wq_rpem.rKHI);
                    fo.WriteLine("\"nutrient_limits\":{");
                    fo.WriteLine("\"half_sat_const_for_nitrogen_uptake_from_water\":{0},", wq_rpem.rKHNRPS);
                    fo.WriteLine("\"half_sat_const_for_phosphorus_uptake_from_water\":{0}", wq_rpem.rKHPRPS);
                    fo.WriteLine("},");
                    fo.WriteLine("\"temperature_effects\":{");
                    fo.WriteLine("\"suboptimal_temperature\":{0},", wq_rpem.TP1RPS);
                    fo.WriteLine("\"superoptimal_temperature\":{0},", wq_rpem.TP2RPS);
                    fo.WriteLine("\"suboptimal_temperature_effect\":{0},", wq_rpem.rKTP1RPS);
                    fo.WriteLine("\"superoptimal_temperature_effect\":{0}", wq_rpem.rKTP2RPS);
                    fo.WriteLine("}");
                    fo.WriteLine("}");
                    fo.WriteLine("},");
                    fo.WriteLine("\"non_respiration_loss\":{");
                    fo.WriteLine("\"root\":{");
                    fo.WriteLine("\"loss_rate\":{0},", wq_rpem.rLRPR);
                    fo.WriteLine("\"fraction_of_carbon\":{0}\"RPOC\":{1},\"LPOC\":{2},\"DOC\":{3}{4},", '{', wq_rpem.FCRLrpr, wq_rpem.FCLLrpr, wq_rpem.FCDLrpr, '}');
                    fo.WriteLine("\"fraction_of_phosphorus\":{0}\"RPOP\":{1},\"LPOP\":{2},\"DOP\":{3},\"PO4\":{4}{5},", '{', wq_rpem.FPRLrpr, wq_rpem.FPLLrpr, wq_rpem.FPDLrpr, wq_rpem.FPILrpr, '}');
                    fo.WriteLine("\"fraction_of_nitrogen\":{0}\"RPON\":{1},\"LPON\":{2},\"DON\":{3},\"NH4\":{4}{5}", '{', wq_rpem.FNRLrpr, wq_rpem.FNLLrpr, wq_rpem.FNDLrpr, wq_rpem.FNILrpr, '}');
                    fo.WriteLine("},");
                    fo.WriteLine("\"shoot\":{");
                    fo.WriteLine("\"loss_rate\":{0},", wq_rpem.rLRPS);
                    fo.WriteLine("\"fraction_to_detritus\":{0},", wq_rpem.FRPSD);
                    fo.WriteLine("\"fraction_of_carbon\":{0}\"RPOC\":{1},\"LPOC\":{2},\"DOC\":{3}{4},", '{', wq_rpem.FCRLrps, wq_rpem.FCLLrps, wq_rpem.FCDLrps, '}');
                    fo.WriteLine("\"fraction_of_phosphorus\":{0}\"RPOP\":{1},\"LPOP\":{2},\"DOP\":{3},\"PO4\":{4}{5},", '{', wq_rpem.FPRLrps, wq_rpem.FPLLrps, wq_rpem.FPDLrps, wq_rpem.FPILrps, '}');
                    fo.WriteLine("\"fraction_of_nitrogen\":{0}\"RPON\":{1},\"LPON\":{2},\"DON\":{3},\"NH4\":{4}{5}", '{', wq_rpem.FNRLrps, wq_rpem.FNLLrps, wq_rpem.FNDLrps, wq_rpem.FNILrps, '}');
                    fo.WriteLine("},");
                    fo.WriteLine("\"detritus\":{");
                    fo.WriteLine("\"loss_rate_at_bottom\":{0},", wq_rpem.rLRPD);
                    fo.WriteLine("\"fraction_of_carbon\":{0}\"RPOC\":{1},\"LPOC\":{2},\"DOC\":{3}{4},", '{', wq_rpem.FCRLrpd, wq_rpem.FCLLrpd, wq_rpem.FCDLrpd, '}');
                    fo.WriteLine("\"fraction_of_phosphorus\":{0}\"RPOP\":{1},\"LPOP\":{2},\"DOP\":{3},\"PO4\":{4}{5},", '{', wq_rpem.FPRLrpd, wq_rpem.FPLLrpd, wq_rpem.FPDLrpd, wq_rpem.FPILrpd, '}');
                    fo.WriteLine("\"fraction_of_nitrogen\":{0}\"RPON\":{1},\"LPON\":{2},\"DON\":{3},\"NH4\":{4}{5}", '{', wq_rpem.FNRLrpd, wq_rpem.FNLLrpd, wq_rpem.FNDLrpd, wq_rpem.FNILrpd, '}');
                    fo.WriteLine("}");
                    fo.WriteLine("},");
                    // The three G-class fractions are written as a JSON array, which
                    // ReadFromFileJSON reads by position.
                    fo.WriteLine("\"transfer_of_root_generated_RPOM_to_sediment\":[{0},{1},{2}]", wq_rpem.FRPRRPG1, wq_rpem.FRPRRPG2, wq_rpem.FRPRRPG3);
                    fo.WriteLine("},");
                    fo.WriteLine("\"epiphyte\":{");
                    fo.WriteLine("\"stoichiometric_ratios\":{");
                    fo.WriteLine("\"oxygen_to_carbon\":{0},", wq_rpem.RPEOC);
                    fo.WriteLine("\"nitrogen_to_carbon\":{0},", wq_rpem.RPENC);
                    fo.WriteLine("\"phosphorus_to_carbon\":{0},", wq_rpem.RPEPC);
                    fo.WriteLine("\"carbon_to_chlorophyll_ratio\":{0}", wq_rpem.CChlRPE);
                    fo.WriteLine("},");
                    fo.WriteLine("\"respiration\":{");
                    fo.WriteLine("\"max_respiration_rate\":{0},", wq_rpem.RMRPE);
                    fo.WriteLine("\"temperature_effects\":{");
                    fo.WriteLine("\"suboptimal_temperature\":{0},", wq_rpem.TR1RPE);
                    fo.WriteLine("\"superoptimal_temperature\":{0},", wq_rpem.TR2RPE);
                    fo.WriteLine("\"suboptimal_temperature_effect\":{0},", wq_rpem.rKTR1RPE);
                    fo.WriteLine("\"superoptimal_temperature_effect\":{0}", wq_rpem.rKTR2RPE);
                    fo.WriteLine("}");
                    fo.WriteLine("},");
                    fo.WriteLine("\"excretion\":{");
                    fo.WriteLine("\"fraction_of_carbon\":{0}\"RPOC\":{1},\"LPOC\":{2},\"DOC\":{3}{4},", '{', wq_rpem.FCRrpe, wq_rpem.FCLrpe, wq_rpem.FCDrpe, '}');
                    fo.WriteLine("\"fraction_of_phosphorus\":{0}\"RPOP\":{1},\"LPOP\":{2},\"DOP\":{3},\"PO4\":{4}{5},", '{', wq_rpem.FPRrpe, wq_rpem.FPLrpe, wq_rpem.FPDrpe, wq_rpem.FPIrpe, '}');
                    fo.WriteLine("\"fraction_of_nitrogen\":{0}\"RPON\":{1},\"LPON\":{2},\"DON\":{3},\"NH4\":{4}{5}", '{', wq_rpem.FNRrpe, wq_rpem.FNLrpe, wq_rpem.FNDrpe, wq_rpem.FNIrpe, '}');
                    fo.WriteLine("},");
                    fo.WriteLine("\"growth\":{");
                    fo.WriteLine("\"growing_option\":{0},", wq_rpem.IRPEME);
                    fo.WriteLine("\"max_growth_rate\":{0},", wq_rpem.PMRPE);
                    fo.WriteLine("\"half_sat_nitrogen_preference\":{0},", wq_rpem.rKHNPRPE);
                    fo.WriteLine("\"max_SSW_for_optimum_growth\":{0},", wq_rpem.rISSOEM);
                    fo.WriteLine("\"light_extinction_coef_for_chlorophyll\":{0},", wq_rpem.rKeRPE);
                    fo.WriteLine("\"nutrient_limits\":{");
                    fo.WriteLine("\"half_sat_const_for_nitrogen_uptake\":{0},", wq_rpem.rKHNRPE);
                    fo.WriteLine("\"half_sat_const_for_phosphorus_uptake\":{0}", wq_rpem.rKHPRPE);
                    fo.WriteLine("},");
                    fo.WriteLine("\"temperature_effects\":{");
                    fo.WriteLine("\"suboptimal_temperature\":{0},", wq_rpem.TP1RPE);
                    fo.WriteLine("\"superoptimal_temperature\":{0},", wq_rpem.TP2RPE);
                    fo.WriteLine("\"suboptimal_temperature_effect\":{0},", wq_rpem.rKTP1RPE);
                    fo.WriteLine("\"superoptimal_temperature_effect\":{0}", wq_rpem.rKTP2RPE);
                    fo.WriteLine("}");
                    fo.WriteLine("},");
                    fo.WriteLine("\"non_respiration_loss\":{");
                    fo.WriteLine("\"loss_rate\":{0},", wq_rpem.rLRPE);
                    fo.WriteLine("\"fraction_of_carbon\":{0}\"RPOC\":{1},\"LPOC\":{2},\"DOC\":{3}{4},", '{', wq_rpem.FCRLrpe, wq_rpem.FCLLrpe, wq_rpem.FCDLrpe, '}');
                    fo.WriteLine("\"fraction_of_phosphorus\":{0}\"RPOP\":{1},\"LPOP\":{2},\"DOP\":{3},\"PO4\":{4}{5},", '{', wq_rpem.FPRLrpe, wq_rpem.FPLLrpe, wq_rpem.FPDLrpe, wq_rpem.FPILrpe, '}');
                    fo.WriteLine("\"fraction_of_nitrogen\":{0}\"RPON\":{1},\"LPON\":{2},\"DON\":{3},\"NH4\":{4}{5}", '{', wq_rpem.FNRLrpe, wq_rpem.FNLLrpe, wq_rpem.FNDLrpe, wq_rpem.FNILrpe, '}');
                    fo.WriteLine("}");
                    fo.WriteLine("},");
                    fo.WriteLine("\"salinity_toxicity\":{");
                    fo.WriteLine("\"salinity_effect_option\":{0},", wq_rpem.iSTOXRPE);
                    fo.WriteLine("\"STOXS\":{0},", wq_rpem.STOXS);
                    fo.WriteLine("\"STOXE\":{0}", wq_rpem.STOXE);
                    fo.WriteLine("},");
                    fo.WriteLine("\"output\":{");
                    fo.WriteLine("\"number_of_EE_WC_writes\":{0},", wq_rpem.NRPEMEE);
                    fo.WriteLine("\"spatial_output\":{");
                    fo.WriteLine("\"output_option\":{0},", wq_rpem.ISRPEMSPAC);
                    fo.WriteLine("\"output_frequency\":{0}", wq_rpem.ISRPEMSPFR);
                    fo.WriteLine("},");
                    fo.WriteLine("\"time_series_output\":{");
                    fo.WriteLine("\"output_option\":{0},", wq_rpem.ISRPEMTIME);
                    fo.WriteLine("\"output_frequency\":{0},", wq_rpem.ISRPEMTIFR);
                    fo.WriteLine("\"number_of_locations\":{0},", wq_rpem.ISRPEMTILC);
                    // The locations are written as an array of two-element arrays, one per line.
                    fo.WriteLine("\"output_locations\":[");
                    for (int n = 0; n < wq_rpem.ISRPEMTILC; n++)
                    {
                        // Each pair after the first is prefixed with a comma; locations (5,7) and
                        // (9,3) become the lines [5,7] and ,[9,3].
                        fo.WriteLine("{0}[{1},{2}]", (n > 0 ? "," : ""), wq_rpem.IRPEMTS[n], wq_rpem.JRPEMTS[n]);
                    }
                    // Closes the array, then time_series_output, output and the whole document in
                    // the three lines that follow.
                    fo.WriteLine("]");
                    fo.WriteLine("}");
                    fo.WriteLine("}");
                    fo.WriteLine("}");
                }
            }
            catch (System.Exception ex)
            {
                // Write failures are printed to the console with the error prefix; a partly
                // written file is left in place.
                Console.WriteLine(Constants.ErrorPrefix + string.Format("Failed to write {0} file ", "wq_rpem.jnp") + ex.Message);
            }
        }


        #endregion

        /// <summary>Releases unmanaged resources and performs other cleanup operations before the <see cref="T:EVRALIX.EFDC.InputWQRPEM"></see> is reclaimed by garbage collection.</summary>
        public void Dispose()
        {
        }
    }
}
